/*
 * A read-only ship entry for scroll lists. It passes names, price, a ShipModelData and player data
 * to views, and Update raises OnChanged so bound views redraw.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin
{
	public class ShipItemModel : IBaseScrollItemModel
	{
		/// <summary>
		/// Field initializers run before the constructor, which assigns all four strings, so these
		/// defaults never reach the getters.
		/// </summary>
		private readonly string _name = "spaceship_0";
		private readonly string _spriteName = "draft_ship_001";
		private readonly string _desc = "draft_ship_001";
		private readonly string _model = "draft_ship_001";
		private readonly MoneyData _price;
		private readonly ShipModelData _data;
		private readonly IPlayerData _playerData;

		public ShipItemModel(string name, string spriteName, string desc, string model, MoneyData price, ShipModelData shipData, IPlayerData playerData)
		{
			_spriteName = spriteName;
			_price = price;
			_name = name;
			_desc = desc;
			_model = model;
			_data = shipData;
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

		public object Data
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Level, ShipLevel, iconsInfo and RoomObj throw, so views of ship items can read only the
		/// other members.
		/// </summary>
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

		public List<TextWithIconData> iconsInfo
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
				return _playerData;
			}
		}

		/// <summary>
		/// Starting with an empty handler lets Update raise the event without a null check when
		/// nothing is subscribed.
		/// </summary>
		public event Action OnChanged = () => { };

		public void Update()
		{
			OnChanged();
		}
	}
}
