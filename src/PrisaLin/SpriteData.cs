/*
 * A serializable holder for one name string, written and read under the key "name"; a missing key
 * reads back as an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin 
{
    [System.Serializable]
	public class SpriteData : IDataSerializable 
	{
		public string name = string.Empty;

		//------------------------
		public void Initialize()
		{
			
		}

		//------------------------
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("name", name);

			return result;
		}

		//------------------------
		public void DeSerialize (Dictionary<string, object> dic)
		{
			name = ParseUtils.Parse<string>("name", dic, string.Empty);
		}
	}
}
