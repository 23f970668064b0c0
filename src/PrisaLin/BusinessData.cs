/*
 * Adds a sprite and a revenue amount to the priced process data, writing its own keys before the
 * parent's keys and reading the parent's fields first.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace PrisaLin
{
	[Serializable]
	public class BusinessData : PayProcessData
	{

		public SpriteData sprite = new SpriteData();

		public MoneyData revenue = new MoneyData();

		public override void Initialize ()
		{
		}

		public override Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("sprite", sprite.Serialize ());
			dic.Add ("revenue", revenue.Serialize ());

			// add parent class params to existed dictionary
			var dic2 = base.Serialize();
			foreach (var pair in dic2)
			{
				// Add throws if a parent key repeats sprite or revenue.
				dic.Add(pair.Key, pair.Value);
			}
			return dic;
		}

		public override void DeSerialize (Dictionary<string, object> dic)
		{
			base.DeSerialize(dic);

			var sprite_dic = ParseUtils.Parse ("sprite", dic, new Dictionary<string, object> ());
			sprite.DeSerialize (sprite_dic);

			var rev_dic = ParseUtils.Parse ("revenue", dic, new Dictionary<string, object> ());
			// revenue is reset before it is filled, while sprite is filled over its current state.
			revenue.Reset();
			revenue.DeSerialize (rev_dic);
		}
	}
}
