/*
 * Adapts one mission log entry to the scroll item model. Description gives the entry's log text,
 * and ModelName gives its elapsed time as a clock string.
 */
using System;

namespace PrisaLin
{
	public class LogItemModel : IBaseScrollItemModel
	{
		private MissionLogitem _logItem;

		public LogItemModel(MissionLogitem logItem)
		{
			_logItem = logItem;
		}

		public string SpriteName
		{
			get
			{
				return string.Empty;
			}
		}

		public string Description
		{
			get
			{
				return _logItem.GetLogValue();
			}
		}

		public string Name
		{
			get
			{
				return string.Empty;
			}
		}

		public string ModelName
		{
			get
			{
				// Seconds are the log's time index times the log tick, so index 75 with a 2-second
				// tick gives 150 s, shown as 0:02:30. Hours come from TimeSpan.Hours, which leaves
				// out whole days, so 90000 s shows as 1:00:00.
				TimeSpan t = TimeSpan.FromSeconds(_logItem.timeIndex * Configs.Instance.common.tickUpdateMissionLogs);
				string str = t.Hours + ":" + t.Minutes.ToString().PadLeft(2, '0') + ":" + t.Seconds.ToString().PadLeft(2, '0');
				return str;
			}
		}

		public MoneyData Price
		{
			get
			{
				return null;
			}
		}

		public System.Collections.Generic.List<TextWithIconData> iconsInfo
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public int Level
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public int ShipLevel
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public object Data
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public RoomObject RoomObj
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public IPlayerData PlayerData
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public event Action OnChanged = () => { };

		public void Update()
		{
			OnChanged();
		}
	}
}
