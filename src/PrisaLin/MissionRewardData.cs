/*
 * Rolls a mission reward: a random amount between minValue and maxValue, typed by the boost's
 * type, raised by matching bonuses, and kept only if a second roll passes the boost's probability.
 * Serialization stores the two bounds and the nested boost dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class MissionRewardData : IDataSerializable
	{

		public int minValue;
		public int maxValue;
		public BoostData boost = new BoostData ();

		public ModifierData GetReward(ICalculateClickRevenue calculateClickRevenue, ReadOnlyCollection<ModifierData> bonusses)
		{
			var modifier = new ModifierData();
			modifier.type =  boost.type;

			// UnityEngine.Random.Range with ints excludes the maximum, so minValue 5 and maxValue
			// 10 give 5 to 9.
			double value = UnityEngine.Random.Range(minValue, maxValue);

			// r falls in 0 to 99; it is drawn before the bonus loop but only checked at the end.
			int r = UnityEngine.Random.Range (0, 100);
			bool clickRevenueApplied = false;

			for (int i = 0; i < bonusses.Count; i++) 
			{
				if (bonusses [i].typeBonus != boost.typeBonus) 
					continue;

				var type = bonusses[i].typeBonus ;

				switch ( type) 
				{
					case ValueType.TutorialInstantSc:
					case ValueType.BossPower:
					case ValueType.ClickMoney:

					break;

					case ValueType.InstantSc:
					case ValueType.InstantHc:
					case ValueType.InstantPc:
					case ValueType.InstantIc:
					{
						// Click revenue scales the value only once, at the first matching
						// InstantSc bonus: value 5 with click revenue 20 gives 100, a bonus coef
						// of 10 then gives ceil(100 + 10) = 110, and a second such bonus gives
						// 121.
						if (type == ValueType.InstantSc && !clickRevenueApplied)
						{
							 value *= calculateClickRevenue.GetClickRevenu().softCurrency ;
							 clickRevenueApplied = true;
						}

						value = Math.Ceiling( value + value * bonusses [i].coef / 100);

					}
					break;
				}
			}

			modifier.coef = (float)value;

			// Passes when r <= probability, so probability 0 still succeeds when r is 0 and 99 or
			// more always succeeds; otherwise null is returned.
			if(r <= boost.probability)

				return modifier;

			return null;
		}

		public void Initialize ()
		{
		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("minValue", minValue);
			dic.Add ("maxValue", maxValue);
			dic.Add ("boost", boost.Serialize ());
			return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{
			this.minValue = ParseUtils.Parse("minValue", dic, 0);
			this.maxValue = ParseUtils.Parse("maxValue", dic, 0);
			var boost_dic = ParseUtils.Parse ("boost", dic, new Dictionary<string, object> ());
			this.boost.DeSerialize (boost_dic);
		}
	}
}
