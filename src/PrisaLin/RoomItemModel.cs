/*
 * A room entry for scroll lists. Besides names and price, it carries a RoomModelData as Data, the
 * room's RoomObject and player data, all set once by the constructor. Update raises OnChanged so
 * bound views redraw.
 */
using System;
using System.Collections.Generic;

namespace PrisaLin
{
	public class RoomItemModel : IBaseScrollItemModel
	{
		private string _name = string.Empty;
		private string _spriteName = string.Empty;
		private string _desc = string.Empty;
		private string _model = string.Empty;
		private int _level;
		private int _shipLevel;
		private MoneyData _price;
		private RoomModelData _data;
		private RoomObject _roomObject;
		private IPlayerData _playerData;

		public RoomItemModel(string name, string spriteName, string desc, string model, MoneyData price, RoomModelData data, int level, int shipLevel, RoomObject roomObject, IPlayerData playerData)
		{
			_spriteName = spriteName;
			_price = price;
			_name = name;
			_desc = desc;
			_model = model;
			_data = data;
			_level = level;
			_shipLevel = shipLevel;
			_roomObject = roomObject;
			_playerData = playerData;
		}

		public string SpriteName
		{
			get
			{
				return _spriteName;
			}
		}

		public string Description
		{
			get
			{
				return _desc;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string ModelName
		{
			get
			{
				return _model;
			}
		}

		public MoneyData Price
		{
			get
			{
				return _price;
			}
		}

		/// <summary>
		/// iconsInfo, Level and ShipLevel throw, so only the other members can be read.
		/// </summary>
		public List<TextWithIconData> iconsInfo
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

		/// <summary>
		/// Data is returned as object, so callers cast it back to RoomModelData to read the room
		/// flags. ShipItemComponent's cast to ShipModelData fails on it.
		/// </summary>
		public object Data
		{
			get
			{
				return _data;
			}
		}

		public RoomObject RoomObj
		{
			get
			{
				return _roomObject;
			}
		}

		public IPlayerData PlayerData
		{
			get
			{
				return _playerData;
			}
		}

		/// <summary>
		/// Starting with an empty handler lets Update raise OnChanged when nothing is subscribed.
		/// </summary>
		public event Action OnChanged = () => { };

		public void Update()
		{
			OnChanged();
		}
	}
}
