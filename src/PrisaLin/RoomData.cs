/*
 * Describes a room by name, type, level, ship level, sprite, description and price, and converts
 * these to and from a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;

namespace PrisaLin
{
	[Serializable]
	public class RoomData : IDataSerializable
	{

		/// <summary>
		/// name and type start as null and become empty strings only when DeSerialize reads a
		/// dictionary without them; Serialize writes whatever they hold.
		/// </summary>
		public string name;
		public string type;
		public int level;
		public int shipLevel;

		public SpriteData sprite = new SpriteData();
		public string description = string.Empty;

		public MoneyData price = new MoneyData();


		public void Initialize ()
		{

		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("name", name);
			dic.Add ("type", type);
			dic.Add ("sprite", sprite.Serialize ());

			dic.Add ("description", description);

			dic.Add ("price", price.Serialize ());

			dic.Add ("level", level);
			dic.Add ("shipLevel", shipLevel);
			return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse ("name", dic, string.Empty);
			type = ParseUtils.Parse ("type", dic, string.Empty);
			var sprite_dic = ParseUtils.Parse ("sprite", dic, new Dictionary<string, object> ());
			sprite.DeSerialize (sprite_dic);

			description = ParseUtils.Parse ("description", dic, string.Empty);

			// price and sprite are filled over their current state, with no Reset as in
			// PayProcessData.
			var price_dic = ParseUtils.Parse ("price", dic, new Dictionary<string, object> ());
			price.DeSerialize (price_dic);
			level = ParseUtils.Parse ("level", dic, 0);
			shipLevel = ParseUtils.Parse ("shipLevel", dic, 0);

		}
	}
}
