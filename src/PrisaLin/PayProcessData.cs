/*
 * Adds a price to the named, timed process data and chains its serialization to ProcessData.
 */
using System;
using System.Collections.Generic;

namespace PrisaLin
{
	[Serializable]
	public class PayProcessData : ProcessData
	{

		public MoneyData price = new MoneyData();

		#region implemented abstract members of IDataSerializable	
		public override void Initialize ()
		{

		}

		public override Dictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			// price is written before the parent keys name and duration, which Add would reject if
			// repeated.
			dic.Add ("price", price.Serialize ());
			var parent_dic = base.Serialize ();

			foreach (var pair in parent_dic)
			{
				dic.Add (pair.Key, pair.Value);
			}
			return dic;
		}

		public override void DeSerialize (Dictionary<string, object> dic)
		{
			base.DeSerialize (dic);
			var price_dic = ParseUtils.Parse ("price", dic, new Dictionary<string, object> ());
			// price is reset before it is filled from its nested dictionary, which is empty when
			// the key is missing.
			price.Reset();
			price.DeSerialize (price_dic);


		}
		#endregion
	}
}
