/*
 * A crew entry for scroll lists that carries the name, sprite, description, model name, price and
 * icon text rows, all set once in the constructor.
 */
using System;
using System.Collections.Generic;

namespace PrisaLin
{
	public class CrewItemModel : IBaseScrollItemModel
	{
		private string name = string.Empty;
		private string spriteName = string.Empty;
		private string desc = string.Empty;
		private string model = string.Empty;
		private MoneyData price;
		/// <summary>
		/// This is the same list instance the constructor received, and iconsInfo hands it out
		/// without copying.
		/// </summary>
		private List<TextWithIconData> info;


		public CrewItemModel(string _name, string _spriteName, string _desc, string _model, MoneyData _price, List<TextWithIconData> _info)
		{
			spriteName = _spriteName;
			price = _price;
			name = _name;
			desc = _desc;
			model = _model;
			info = _info;
		}

		public string SpriteName
		{
			get
			{
				return spriteName;
			}
		}

		public string Description
		{
			get
			{
				return desc;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public string ModelName
		{
			get
			{
				return model;
			}
		}

		public MoneyData Price
		{
			get
			{
				return price;
			}
		}

		public List<TextWithIconData> iconsInfo
		{
			get
			{
				return info;
			}
		}

		/// <summary>
		/// Data, Level, ShipLevel, RoomObj and PlayerData throw, so ShipItemComponent, which reads
		/// Data and PlayerData, cannot display this model.
		/// </summary>
		public object Data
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
