/*
 * Holds camera radius and offset bounds and converts them to and from a string-keyed dictionary.
 * Radii are stored as doubles and narrowed back to float on load. Each offset is nested as the
 * dictionary its PositionData produces.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace PrisaLin{
	[Serializable]
	public class CameraData : IDataSerializable{

		public float maxRadius = 30;
		public float minRadius = 6;
		/// <summary>
		/// Vector3's two-argument constructor sets z to 0, so these defaults are (20, 10, 0) and
		/// (-20, -10, 0).
		/// </summary>
		public PositionData maxOffset = new PositionData(new Vector3(20, 10));
		public PositionData minOffset = new PositionData(new Vector3(-20, -10));
		
		public CameraData(){}

		public void Initialize(){
			
		}

		public Dictionary<string, object> Serialize(){
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("maxRadius", (double)maxRadius);
			dic.Add("minRadius", (double)minRadius);
			dic.Add("maxOffset", maxOffset.Serialize());
			dic.Add("minOffset", minOffset.Serialize());
			return dic;
		}

		public void DeSerialize(Dictionary<string, object> dic){
			maxRadius = (float)ParseUtils.Parse<double>("maxRadius", dic, 0);
			minRadius = (float)ParseUtils.Parse<double>("minRadius", dic, 0);
			
			Dictionary<string, object> tempDic = ParseUtils.Parse<Dictionary<string, object>>("maxOffset", dic, new Dictionary<string, object>());
			// Loads into the existing PositionData object rather than replacing it; a missing key
			// hands it an empty dictionary.
			maxOffset.DeSerialize(tempDic);

			tempDic = ParseUtils.Parse<Dictionary<string, object>>("minOffset", dic, new Dictionary<string, object>());
			minOffset.DeSerialize(tempDic);
		}
	}
}
