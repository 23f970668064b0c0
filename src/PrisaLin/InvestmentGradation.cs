/*
 * Pairs a level threshold with a coefficient, which InvestmentData.GetCoeff matches against an
 * improvement level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class InvestmentGradation : IDataSerializable
	{

		[SerializeField]
		public int step;
		[SerializeField]
		public float coefficient;

		#region IDataSerializable implementation

		public void Initialize ()
		{

		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("step", step);
			// coefficient is stored as a double and narrowed back to float on read; a missing key
			// gives 0.
			dic.Add ("coefficient", (double)coefficient);
			return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{
			step = ParseUtils.Parse("step", dic, 0);
			coefficient = (float)ParseUtils.Parse("coefficient", dic, 0.0);
		}

		#endregion
	}
}
