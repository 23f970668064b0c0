/*
 * Holds a price and a revenue amount; InvestmentData.GetImprovement fills one instance with
 * level-scaled values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class InvestmrntImprovementData : IDataSerializable
	{

		public MoneyData price = new MoneyData ();

		public MoneyData revenue = new MoneyData ();

		#region IDataSerializable implementation

		public void Initialize ()
		{
		}

		public Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic.Add ("price", price.Serialize ());
			dic.Add ("revenue", revenue.Serialize ());
			return dic;
		}

		public void DeSerialize (Dictionary<string, object> dic)
		{
			var price_dic = ParseUtils.Parse ("price", dic, new Dictionary<string, object> ());
			// Each amount is reset before it is filled from its nested dictionary, which is empty
			// when the key is missing.
			this.price.Reset();
			this.price.DeSerialize(price_dic);

			var revenue_dic = ParseUtils.Parse ("revenue", dic, new Dictionary<string, object> ());
			this.revenue.Reset();
			this.revenue.DeSerialize (revenue_dic);
		}

		#endregion




	}
}
