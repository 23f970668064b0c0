/*
 * Caches prices per investment name by holding one InvestmentPriceItem for each name. InitPrices
 * and FillPrices create the item on first use and then hand the process to it. The lookups return
 * neutral results for unknown names: 0 from GetPrice, a default struct from GetPriceAndRevenue and
 * false from CanImprove. The price calculations themselves are done by InvestmentPriceItem.
 */
using System;
using System.Collections.Generic;

namespace PrisaLin
{
    public class InvestmentPriceCache : IInvestmentPriceCache
    {
        /// <summary>
        /// Keyed by investment name; each name has at most one item, because both fill methods
        /// check before adding.
        /// </summary>
        private readonly Dictionary<string, IInvestmentPriceItem> investmentPriceItems = new Dictionary<string, IInvestmentPriceItem>();

        public event EventHandler PricesChanged;

        public void InitPrices(string nameInvestment, IProcess process)
        {
            if (!investmentPriceItems.ContainsKey(nameInvestment))
            {
                var investmentPriceItem = new InvestmentPriceItem();
                investmentPriceItems.Add(nameInvestment, investmentPriceItem);
            }

            investmentPriceItems[nameInvestment].InitPrices(process);
        }

        public void FillPrices(string nameInvestment, int improvement, IProcess process)
        {
            if (!investmentPriceItems.ContainsKey(nameInvestment))
            {
                var investmentPriceItem = new InvestmentPriceItem();
                investmentPriceItems.Add(nameInvestment, investmentPriceItem);
            }

            investmentPriceItems[nameInvestment].Fillprices(improvement, process);
        }

        public double GetPrice(string nameInvestment, int multiplier)
        {
            // An unknown name yields price 0 rather than throwing.
            return investmentPriceItems.ContainsKey(nameInvestment) ? investmentPriceItems[nameInvestment].GetPrice(multiplier) : 0;
        }

        public PriceRevenuStruct GetPriceAndRevenue(string nameInvestment, int multiplier, IPlayerWallet playerWallet)
        {
            if (investmentPriceItems.ContainsKey(nameInvestment))
            {
                return investmentPriceItems[nameInvestment].GetPriceAndRevenue(multiplier);
            }
            
            return default(PriceRevenuStruct);
        }

        public bool CanImprove(string nameInvestment, IPlayerWallet playerWallet, int multiplier)
        {
            // Short-circuits to false for an unknown name, so the item is never queried.
            return investmentPriceItems.ContainsKey(nameInvestment) && investmentPriceItems[nameInvestment].CanImprove(playerWallet, multiplier);
        }
    }
}
