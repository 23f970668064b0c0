/*
 * Describes a ship model: level, name, icon, description, model name, price, camera offset and two
 * environment colors for minimum and maximum speed. It round-trips through a string-keyed
 * dictionary, splitting the camera offset into two keys and each color into a four-number array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace PrisaLin
{

	[Serializable]
	public class ShipInfo : IDataSerializable
	{
		[SerializeField]
		public int level ;

		[SerializeField]
		public string name = string.Empty;
		[SerializeField]
		public string iconName = string.Empty;
		[SerializeField]
		public string desc = string.Empty;
		[SerializeField]
		public string model = string.Empty;
		[SerializeField]
		public MoneyData price = new MoneyData();
		[SerializeField]
		public Vector2 cameraOffset = Vector2.zero;
		[SerializeField]
		public Color colorEnvironmentMinSpeed = Color.white;
		[SerializeField]
		public Color colorEnvironmentMaxSpeed = Color.white;

		/// <summary>
		/// MemberwiseClone is shallow: the clone shares the price MoneyData, while the Vector2 and
		/// Color structs are copied.
		/// </summary>
		public ShipInfo GetClone()
		{
			return (ShipInfo)MemberwiseClone();
		}


		public void Initialize ()
		{

		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object>();
			dic.Add ("level", level);
			dic.Add ("name", name);
			dic.Add ("iconName", iconName);
			dic.Add ("desc", desc);
			dic.Add ("model", model);
			dic.Add ("price", price.Serialize());
			// Floats go out as plain values. Reading uses a float default, so the fraction is kept.
			dic.Add ("cameraOffset_x", cameraOffset.x);
			dic.Add ("cameraOffset_y", cameraOffset.y);


			// Each color is written as an array in r, g, b, a order, which DeSerialize reads back
			// by index.
			var color = new List<float> { colorEnvironmentMinSpeed.r, colorEnvironmentMinSpeed.g, colorEnvironmentMinSpeed.b, colorEnvironmentMinSpeed.a};
			dic.Add ("colorEnvironmentMinSpeed", color.ToArray());


			color = new List<float> { colorEnvironmentMaxSpeed.r, colorEnvironmentMaxSpeed.g, colorEnvironmentMaxSpeed.b, colorEnvironmentMaxSpeed.a};
			dic.Add ("colorEnvironmentMaxSpeed", color.ToArray());

			return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{

			level = (int)ParseUtils.Parse ("level", dic, 0);
			name = ParseUtils.Parse ("name", dic, string.Empty);
			iconName = ParseUtils.Parse ("iconName", dic, string.Empty);
			desc = ParseUtils.Parse ("desc", dic, string.Empty);
			model = ParseUtils.Parse ("model", dic, string.Empty);

			var price_dic = ParseUtils.Parse("price", dic, new Dictionary<string, object>());
			// price is filled over its current state without a Reset.
			price.DeSerialize (price_dic);

			// Missing offset keys give 0.
			cameraOffset.x = ParseUtils.Parse ("cameraOffset_x", dic, 0f);
			cameraOffset.y = ParseUtils.Parse ("cameraOffset_y", dic, 0f);


			// The list must hold at least four values; a missing key yields an empty list, and
			// indexing it throws.
			var color = ParseUtils.ParseList ("colorEnvironmentMinSpeed", dic, new List<float>());
			colorEnvironmentMinSpeed.r = color [0];
			colorEnvironmentMinSpeed.g = color [1];
			colorEnvironmentMinSpeed.b = color [2];
			colorEnvironmentMinSpeed.a = color [3];


			color = ParseUtils.ParseList ("colorEnvironmentMaxSpeed", dic, new List<float>());
			colorEnvironmentMaxSpeed.r = color[0];
			colorEnvironmentMaxSpeed.g = color[1];
			colorEnvironmentMaxSpeed.b = color[2];
			colorEnvironmentMaxSpeed.a = color[3];

		}


	}
}
