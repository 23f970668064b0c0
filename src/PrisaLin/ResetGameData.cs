/*
 * Three scaling coefficients, each defaulting to 1 and stored as doubles under their field names.
 * A missing key on load sets that coefficient to 0, not 1. For example, a dictionary lacking
 * "starSystemCoef" turns it from 1 to 0.
 */
using System;
using System.Collections.Generic;
using Common;

namespace PrisaLin{
	
	[Serializable]
	public class ResetGameData : IDataSerializable{
		
		public float shipLevelCoef				= 1;
		public float starSystemCoef				= 1;
		public float improvementsCoef 			= 1;
		
		public ResetGameData(){}

		public virtual void Initialize(){
		}

		public virtual Dictionary<string, object> Serialize(){
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("shipLevelCoef", (double)shipLevelCoef);
			dic.Add("starSystemCoef", (double)starSystemCoef);
			dic.Add("improvementsCoef", (double)improvementsCoef);
			return dic;
		}

		public virtual void DeSerialize(Dictionary<string, object> dic){
			shipLevelCoef = (float)ParseUtils.Parse<double>("shipLevelCoef", dic, 0);
			starSystemCoef = (float)ParseUtils.Parse<double>("starSystemCoef", dic, 0);
			improvementsCoef = (float)ParseUtils.Parse<double>("improvementsCoef", dic, 0);
		}
	}
}
