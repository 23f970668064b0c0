/*
 * A repeating investment process that earns soft currency according to its improvement level. The
 * level's base revenue goes through the injected revenue modifier, is rounded up, then multiplied
 * by the level coefficient. Each ProcessUpdate adds one such revenue to the inherited
 * collectedReward buffer. CollectReward then moves that buffer into the caller's total and clears
 * it. Investments are never removed when finished, and GetRate maps the level onto a star-style
 * rating capped at five.
 */
using System;

namespace PrisaLin
{
    public class Investment : Process
    {
        const int MAX_RATE = 5;
        /// <summary>
        /// A scratch buffer that GetRevenue resets at the start of every call before refilling it.
        /// </summary>
        protected MoneyData resultRevenue = new MoneyData();

        public Investment(IProcessOwner processOwner, IModifiedInvestmentRevenue valueModifier, IModifiedMoneyByCrewMembers crewModifier, IPlayerEventsListener playerEventsListener, IPlayerData playerData, ICalculateClickRevenue calculateClickRevenue, IConfigs configs, ICalculateIndexStar calculateIndexStar) : base (
            processOwner, valueModifier, crewModifier, playerEventsListener, playerData, calculateClickRevenue, configs, calculateIndexStar)
        {
        }

        public override int improvement { get; set; }

        /// <summary>
        /// Returns the soft revenue for sec seconds, counted as the number of cycles of length
        /// Duration. With sec 30, Duration 10 and revenue 5, the result is 3 × 5 = 15. A
        /// non-positive duration or time yields 0.
        /// </summary>
        public override double GetRevenueTillTime(int sec)
        {
            if ((Data.Duration <= 0) || (sec <= 0))
            {
                return 0;
            }
            float durationPart = sec / Data.Duration;
            double income = GetRevenue().softCurrency * durationPart; 
            return income;
        }

        public double GetRevenuePerSecond()
        {
            // Returns the soft currency of one revenue computation at the current level, with
            // boosts applied.
            return GetRevenue().softCurrency;
        }

        public override MoneyData GetRevenue(bool ignoreBoosts = false)
        {
            return GetRevenue(improvement, ignoreBoosts);
        }

        /// <summary>
        /// At level zero or below no level revenue is added, so the modifier receives an empty
        /// buffer. For a positive level, the modified soft value is rounded up and then multiplied
        /// by the level coefficient: 12.3 becomes 13, and with coefficient 1.5 the result is 19.5.
        /// </summary>
        public override MoneyData GetRevenue(int improve, bool ignoreBoosts = false, double bannerCoeff = 1)
        {
            resultRevenue.Reset();
            InvestmentData investment = (InvestmentData)Data;
            if (improve > 0)
            {
                InvestmrntImprovementData lvlInfo = investment.GetImprovement(improve);
                resultRevenue.softCurrency += lvlInfo.revenue.softCurrency;
            }

            MoneyData modifiedItem = _valueModifier.GetModifiedInvestmentRevenu(resultRevenue, false, ignoreBoosts);
            double coeff = investment.GetCoeff(improve);
            modifiedItem.softCurrency = Math.Ceiling(modifiedItem.softCurrency) * coeff;
            return modifiedItem;
        }

        public override MoneyData GetImprovePrice()
        {
            return ((InvestmentData)Data).GetImprovement(improvement).price;
        }

        public override MoneyData GetImprovePrice(int lvl)
        {
            return ((InvestmentData)Data).GetImprovement(lvl).price;
        }

        /// <summary>
        /// Raises the level by multiplier steps at once; no price is checked or deducted here.
        /// </summary>
        public virtual void Improve(int multiplier = 1)
        {
            improvement += multiplier;
        }

        public override bool CanImprove()
        {
            return true;
        }
        /// <summary>
        /// Adds one full revenue, in all four currencies, to collectedReward. Repeated calls
        /// accumulate until CollectReward drains the buffer.
        /// </summary>
        public override void OnFinishCircle()
        {
            MoneyData income = GetRevenue();
            collectedReward.hardCurrency += income.hardCurrency;
            collectedReward.softCurrency += income.softCurrency;
            collectedReward.prestigeCurrency += income.prestigeCurrency;
            collectedReward.intelCurrency += income.intelCurrency;
        }

        public override void ProcessUpdate()
        {
            OnFinishCircle();
        }

        /// <summary>
        /// Adds the accumulated reward into rev and then clears it, so each earned amount is handed
        /// out once.
        /// </summary>
        public override void CollectReward(MoneyData rev)
        {
            rev.hardCurrency += collectedReward.hardCurrency;
            rev.softCurrency += collectedReward.softCurrency;
            rev.prestigeCurrency += collectedReward.prestigeCurrency;
            rev.intelCurrency += collectedReward.intelCurrency;
            collectedReward.Reset();
        }

        public override bool RemoveOnFinish()
        {
            return false;
        }
        /// <summary>
        /// Spreads one cycle's soft revenue over its duration; revenue 20 over Duration 10 gives 2.
        /// Returns 0 when the duration is not positive.
        /// </summary>
        public double CalcPassiveRevenu()
        {
            InvestmentData inv = ((InvestmentData)Data);
            if (inv.Duration > 0)
            {
                return GetRevenue().softCurrency / inv.Duration;
            }
            return 0;
        }

        /// <summary>
        /// The rate is one more than the last upgradeRate index whose step has been reached. With
        /// steps 10, 25 and 50 at level 30, index 1 is the last match, so the rate is 2. The result
        /// is capped at MAX_RATE.
        /// </summary>
        public override int GetRate()
        {
            int rate = 0;
            InvestmentData data = (InvestmentData)Data;
            for (int i = 0; i < data.upgradeRate.Count; i++)
            {
                if (data.upgradeRate[i].step <= improvement)
                {
                    rate = i + 1;
                }
            }
            if (rate > MAX_RATE)
            {
                rate = MAX_RATE;
            }
            return rate;
        }

        public override string GetRatePercentText()
        {
            // The coefficient is shown as the percentage above 1, so 1.25 becomes 25. A
            // coefficient of zero or below produces an empty string.
            double rate = Data.GetCoeff(improvement);
            if (rate > 0)
            {
                return Localization.GetString("investment_rate").Replace("&value", UnityUtils.GetText((rate - 1) * 100));
            }
            return string.Empty;
        }

        /// <summary>
        /// Previews revenue one level above the current one, using the same formula as GetRevenue.
        /// </summary>
        public override MoneyData GetNextRevenue(bool ignoreBoosts)
        {
            return GetRevenue(improvement + 1, ignoreBoosts);
        }
    }
}
