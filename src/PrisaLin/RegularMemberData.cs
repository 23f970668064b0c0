/*
 * Regular crew member that adds an improvement coefficient, bonus modifiers, upgrade sprites and a
 * price. It serializes these on top of the CrewMemberData keys.
 */
namespace PrisaLin
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class RegularMemberData : CrewMemberData, IDataSerializable
	{
		public float improvementCoeff = 5f;
		public List<ModifierData> bonuses = new List<ModifierData> () ;
		public List<SpriteData> upgradeSprites = new List<SpriteData>();
		public MoneyData price = new MoneyData();

		#region IDataSerializable implementation

		public override void Initialize ()
		{

		}

		public override Dictionary<string, object> Serialize ()
		{
			var res = new Dictionary<string, object> ();
			Dictionary<string, object> parentDic = base.Serialize ();
			foreach (var item in parentDic) {
				res.Add (item.Key, item.Value);
			}
			// Written as a double and read back through Parse<double> before narrowing to float,
			// so both sides agree on the stored type.
			res.Add ("improvementCoeff", (double)improvementCoeff);
			ParseUtils.SerializeArray<ModifierData> ("bonuses", res, bonuses);
			ParseUtils.SerializeArray<SpriteData> ("upgradeSprites", res, upgradeSprites);
			res.Add ("price", price.Serialize());
			return res;
		}

		public override void DeSerialize (Dictionary<string, object> dic)
		{
			base.DeSerialize (dic);
			// A missing key gives 0, not the field's initial 5.
			improvementCoeff = (float) ParseUtils.Parse<double> ("improvementCoeff", dic, 0d);
			bonuses = ParseUtils.ParseSerializeArray<ModifierData> ("bonuses", dic);
			upgradeSprites = ParseUtils.ParseSerializeArray<SpriteData> ("upgradeSprites", dic);
			// The price object is filled in place, with an empty dictionary passed when the key is
			// missing.
			var dicPrice = ParseUtils.Parse<Dictionary<string, object>> ("price", dic, new Dictionary<string, object>());
			price.DeSerialize (dicPrice);
		}

		#endregion
	}
}
