/*
 * Caches cumulative upgrade prices and per-level revenue for the next MAX_MULTIPLIER levels of a
 * process. Callers then read the price and revenue of buying several levels at once without
 * recomputing them.
 */
using UnityEngine;
using UnityEngine.UI;


namespace PrisaLin
{
    public class InvestmentPriceItem : IInvestmentPriceItem
    {
        const int MAX_MULTIPLIER = 100;

        double[] pricesX100 = new double[MAX_MULTIPLIER];
        double[] revenuByLevelX100 = new double[MAX_MULTIPLIER];
        double lastRevenu = -1;
        bool isFirstinitPrices = true;

        /// <summary>
        /// Indexed from zero, so GetPrice(0) is the cost of one level, while GetPriceAndRevenue(1)
        /// reads that same entry.
        /// </summary>
        public double GetPrice(int multiplier)
        {
            return pricesX100[multiplier];
        }

        /// <summary>
        /// Fills the cache only on the first call; later refreshes must call Fillprices directly.
        /// </summary>
        public void InitPrices(IProcess process)
        {
            if (isFirstinitPrices)
            {
                isFirstinitPrices = false;
                Fillprices(process.improvement, process);
            }
        }

        /// <summary>
        /// Running total: with level prices 10, 20 and 30 from fromLevel, pricesX100 holds 10, 30
        /// and 60. Each revenue entry is the revenue at the level reached after buying that many
        /// levels.
        /// </summary>
        public void Fillprices(int fromLevel, IProcess process)
        {
            var idx = 0;
            double val = 0;
            for (int i = 0; i < MAX_MULTIPLIER; i++)
            {
                int level = fromLevel + i + idx;
                pricesX100[i] = val + process.GetImprovePrice(level).softCurrency;
                val = pricesX100[i];
                revenuByLevelX100[i] = process.GetRevenue(level + 1, true, 1).softCurrency;
            }
        }

        /// <summary>
        /// multiplier must be between 1 and MAX_MULTIPLIER, or the array index goes out of range.
        /// </summary>
        public PriceRevenuStruct GetPriceAndRevenue(int multiplier)
        {
            return new PriceRevenuStruct
            {
                _revenue = revenuByLevelX100[multiplier - 1],
                _price = pricesX100[multiplier - 1],
                _multiplier = multiplier
            };
        }

        /// <summary>
        /// True when the wallet holds more soft currency than the total price of some number of
        /// upgrades up to multiplier.
        /// </summary>
        public bool CanImprove(IPlayerWallet playerWallet, int multiplier)
        {
            for (int i = 0; i < multiplier; i++)
            {
                if (pricesX100[i] < playerWallet.MoneyData.softCurrency)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
