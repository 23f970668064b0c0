/*
 * Describes one star system and maps part of it to a dictionary: name, cluster reference, boss,
 * warp flag, level, boost coefficient and colour index. The name is stored under the key "name",
 * not "starName". galaxyName and distance stay out of the dictionary, so DeSerialize leaves them
 * as the caller set them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin 
{
    [System.Serializable]
	public class StarSystemData : IDataSerializable 
	{
		public string starName = string.Empty;
		/// <summary>
		/// Reads as 0 when its key is absent.
		/// </summary>
		public int refToClaster;
		public string galaxyName = string.Empty;

		public float coeffBoost = 1f;
		private double _distance;

		public string boss;

		public bool needWarpSpeed;
		public int level;

		public int indexColor;

		//------------------------
		public double distance
		{
			get { return _distance;}
			set { _distance = value;}
		}

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("refToClaster", refToClaster);
			result.Add("boss", boss);
			result.Add("needWarpSpeed", needWarpSpeed);
			result.Add("level", level);
			// Stored widened to double; DeSerialize narrows it back to float.
			result.Add("coeffBoost", (double)coeffBoost);
			result.Add("name", starName);
			result.Add("indexColor", indexColor);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			refToClaster = ParseUtils.Parse<int>("refToClaster", dic, 0);
			boss = ParseUtils.Parse<string>("boss", dic, string.Empty);
			needWarpSpeed = ParseUtils.Parse<bool>("needWarpSpeed", dic, false);
			level = ParseUtils.Parse<int>("level", dic, 0);
			// Defaults to 1 when absent, matching the field's initializer.
			coeffBoost = ((float)ParseUtils.Parse<double>("coeffBoost", dic, 1d));
			starName = ParseUtils.Parse<string>("name", dic, string.Empty);
			indexColor = ParseUtils.Parse<int>("indexColor", dic, 0);
		}
	}
}
