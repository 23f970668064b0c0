/*
 * Describes a loot drop (how long it lasts, what money it grants and which prefab name it uses)
 * and maps it to and from a dictionary.
 */
using System.Collections.Generic;
using UnityEngine;


namespace PrisaLin {
	[SerializeField]
	public class LootData : IDataSerializable {
		public float lifeTime = 20; // in seconds
		public MoneyData revenue = new MoneyData();
		public string prefab = "Post";
		public LootData() {
		}

		public void Initialize(){
		}

		public  Dictionary<string, object> Serialize(){
			Dictionary<string, object> res = new Dictionary<string, object>();
			// Stored as a double; DeSerialize reads it back as a float, with a default of 20.
			res.Add("lifeTime", (double)lifeTime);
			res.Add("revenue", revenue.Serialize());
			res.Add("prefab", prefab);
			return res;
		}

		public  void DeSerialize(Dictionary<string, object> dic){
			lifeTime = ParseUtils.Parse("lifeTime", dic, 20f);
			Dictionary<string, object> tmpDic =
				ParseUtils.Parse("revenue", dic, new Dictionary<string, object>());
			revenue.DeSerialize(tmpDic);
			prefab = ParseUtils.Parse("prefab", dic, "Post");
		}

	}

}
