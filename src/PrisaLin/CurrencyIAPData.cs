/*
 * Holds one in-app currency purchase entry (a name, a store sku, the money it grants and its
 * sprite) and converts it to and from a string-keyed dictionary, nesting the MoneyData and
 * SpriteData dictionaries under their own keys.
 */
using System.Collections.Generic;
using UnityEngine;


using System;

namespace PrisaLin {
	[Serializable]
	public class CurrencyIAPData : IDataSerializable {
		public string name;
		public string sku;
		public MoneyData revenue = new MoneyData();
		public SpriteData sprite = new SpriteData();

		public CurrencyIAPData(){
		}


		public virtual void Initialize(){
		}

		public virtual Dictionary<string, object> Serialize(){
			Dictionary<string, object> res = new Dictionary<string, object>();
			res.Add("name", name);
			res.Add("sku", sku);
			res.Add("revenue", revenue.Serialize());
			res.Add("sprite", sprite.Serialize());
			return res;
		}

		public virtual void DeSerialize(Dictionary<string, object> dic){
			name = ParseUtils.Parse("name", dic, string.Empty);
			sku = ParseUtils.Parse("sku", dic, string.Empty);
			Dictionary<string, object> tmpDic =
				ParseUtils.Parse("revenue", dic, new Dictionary<string, object>());
			// Revenue is zeroed before loading, and an absent "revenue" key yields an empty
			// dictionary to load from.
			revenue.Reset();
			revenue.DeSerialize(tmpDic);
			Dictionary<string, object> tmpDic1 =
				ParseUtils.Parse("sprite", dic, new Dictionary<string, object>());
			sprite.DeSerialize(tmpDic1);
		}

	}
}
