/*
 * A cluster's coefficient set, converted to and from a string-keyed dictionary. The float fields
 * are widened to double when written and narrowed back to float when read, so every number travels
 * as a double. The travelling and reward coefficients stay double throughout.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin 
{
    [System.Serializable]
    public class StarClasterData : IDataSerializable 
	{
		public string name = string.Empty;

		public float bossBattleCoeff1;
		public float bossBattleCoeff2;

		public float bossBattleCoeffReward;

		public double starTravellingCoeff1;
		public double starTravellingCoeff2;

		/// <summary>
		/// Both reward multipliers start at 1 before any DeSerialize runs.
		/// </summary>
		public double rewardBossCoeff1 = 1;
		public double rewardBossCoeff2 = 1;

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("name", name);
			// The cast to double stores a float as its exact double value; DeSerialize narrows it
			// back.
			result.Add("bossBattleCoeff1", (double)bossBattleCoeff1);
			result.Add("bossBattleCoeff2", (double)bossBattleCoeff2);
			result.Add("bossBattleCoeffReward", (double)bossBattleCoeffReward);

			result.Add("starTravellingCoeff1", starTravellingCoeff1);
			result.Add("starTravellingCoeff2", starTravellingCoeff2);

			result.Add("rewardBossCoeff1", rewardBossCoeff1);
			result.Add("rewardBossCoeff2", rewardBossCoeff2);
			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse<string>("name", dic, string.Empty);
			// Narrowing keeps the nearest float, and a value beyond float range becomes infinity.
			bossBattleCoeff1 = (float)ParseUtils.Parse<double>("bossBattleCoeff1", dic, 0);
			bossBattleCoeff2 = (float)ParseUtils.Parse<double>("bossBattleCoeff2", dic, 0);
			bossBattleCoeffReward = (float)ParseUtils.Parse<double>("bossBattleCoeffReward", dic, 0);

			// A missing key gives 0 for both travelling coefficients.
			starTravellingCoeff1 =  ParseUtils.Parse<double>("starTravellingCoeff1", dic, 0);
			starTravellingCoeff2 =  ParseUtils.Parse<double>("starTravellingCoeff2", dic, 0);

			// A missing rewardBossCoeff1 reads as 0, replacing its initial 1, while a missing
			// rewardBossCoeff2 reads as 1.
			rewardBossCoeff1 =  ParseUtils.Parse<double>("rewardBossCoeff1", dic, 0);
			rewardBossCoeff2 =  ParseUtils.Parse<double>("rewardBossCoeff2", dic, 1);
		}
	}
}
