/*
 * Describes an investment whose price and revenue grow with its improvement level, plus gradation
 * thresholds that pick a coefficient for a level. GetImprovement writes level-scaled price and
 * revenue into one reused InvestmrntImprovementData, and GetCoeff scans gradations for the first
 * step the level has reached. CreateProcess picks a ShipInvestment or an Investment by
 * isShipInvestment, gives it a fresh InvestmentData rebuilt from Serialize, and starts it at
 * improvement 1. Serialization writes the parent keys before its own and reads the parent fields
 * first.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace PrisaLin
{
	[Serializable]
	public class InvestmentData : BusinessData
	{

		[SerializeField]
		public bool isShipInvestment;
		[SerializeField]
		public string desc = string.Empty;
		[SerializeField]
		public List<InvestmentGradation> gradations = new List<InvestmentGradation>();
		[SerializeField]
		public List<InvestmentRate> upgradeRate = new List<InvestmentRate>();

		/// <summary>
		/// One instance returned by every GetImprovement call; each call overwrites the values a
		/// caller got from the previous one.
		/// </summary>
		InvestmrntImprovementData _improvement = new InvestmrntImprovementData
		{
			price = new MoneyData(),
			revenue = new MoneyData()
		};

		private int lastImprovement = -1;
		/// <summary>
		/// Static, so changing either coefficient affects every investment.
		/// </summary>
		public static float improvementPriceCoef = 2f;
		public static float improvementRevenuCoef = 2f;

		public InvestmrntImprovementData GetImprovement(int level)
		{


			// Price grows as p + p·level²/2 with no rounding: price 100 at level 3 gives 100 +
			// 100·9/2 = 550.
			_improvement.price.softCurrency = price.softCurrency + (price.softCurrency * level * level / improvementPriceCoef);
			var res = revenue.softCurrency + (revenue.softCurrency * level * level / improvementRevenuCoef);
			// Revenue is rounded up: revenue 7 at level 1 gives 7 + 3.5 = 10.5, stored as 11.
			res = Math.Ceiling(res);
			_improvement.revenue.softCurrency = res;

			return _improvement;
		}

		private double lastCoeff;

		public override double GetCoeff (int _improvement)
		{
			// The cache is written only when no gradation matches, so it only ever holds a
			// coefficient of 1.
			if (lastImprovement == _improvement)
			{
				return lastCoeff;
			}

			double tempCoeff = 1;

			for (int i = 0; i < gradations.Count; i++)
			{
				var grad = gradations [i];

				// The first gradation in list order whose step is at or below the level wins, so
				// order matters: with steps 10 (coef 2) then 5 (coef 1.5), level 7 returns 1.5,
				// while level 12 matches the first entry and returns 1 because it is below 1000.
				if (grad.step <= _improvement)
				{
					if (i == 0 && _improvement < 1000)
						return 1;

					return gradations[i].coefficient;
				}
			}

			lastImprovement = _improvement;
			lastCoeff = tempCoeff;
			return tempCoeff;
		}

		public override IProcess CreateProcess(DiContainer container)
		{
			IProcess process = null;

			if (isShipInvestment)
			{
				process = container.Instantiate<ShipInvestment>();
			} 
			else
			{
				process = container.Instantiate<Investment>();
			}

            var dic = Serialize();
			process.Data = new InvestmentData();

            process.Data.DeSerialize(dic);
			// Set on the process after DeSerialize has filled its data.
			process.improvement = 1;
			return process;
		}


		#region IDataSerializable implementation

        public override void Initialize()
		{
		}

        public override Dictionary<string, object> Serialize()
		{
			var dic = new Dictionary<string, object>();

			// Parent keys go in first here, the reverse of BoostData; any repeated key makes Add
			// throw.
			var parent_dic = base.Serialize();

			foreach (var pair in parent_dic )
			{
				dic.Add(pair.Key, pair.Value);
			}

			dic.Add ("isShipInvestment", isShipInvestment);
			dic.Add ("desc", desc);
			var array = new List<object> ();
			for (int i = 0; i < gradations.Count; i++)
			{

				array.Add (gradations[i].Serialize ());
			}

			dic.Add ("gradations", array.ToArray ());

			array = new List<object> ();
			for (int i = 0; i < upgradeRate.Count; i++)
			{

				array.Add (upgradeRate[i].Serialize());
			}
			
			dic.Add ("upgradeRate", array.ToArray ());

			return dic;
		}

        public override void DeSerialize(Dictionary<string, object> dic)
		{
            base.DeSerialize(dic);
			isShipInvestment = ParseUtils.Parse("isShipInvestment", dic, false);
			desc = ParseUtils.Parse ("desc", dic, string.Empty);
			// Both lists are replaced by new lists built from arrays of nested dictionaries.
			gradations = ParseUtils.ParseSerializeArray<InvestmentGradation> ("gradations", dic);
			upgradeRate = ParseUtils.ParseSerializeArray<InvestmentRate> ("upgradeRate", dic);
		}

		#endregion
	}
}
