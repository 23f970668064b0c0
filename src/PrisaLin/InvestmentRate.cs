/*
 * Wraps one step value, kept in InvestmentData's upgradeRate list and serialized as a nested
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class InvestmentRate : IDataSerializable
	{

		[SerializeField]

		public int step =1;


		public void Initialize ()
		{

		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("step", step);
			return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{
			// A missing key gives 0, not the field default of 1.
			step = ParseUtils.Parse ("step", dic, 0);
		}
	}
}
