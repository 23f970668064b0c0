/*
 * Price cache keyed by investment name. Prices are initialized and filled from an IProcess at an
 * improvement level, then read by multiplier, with wallet-based revenue and affordability checks;
 * PricesChanged signals updates.
 */
using System;

namespace PrisaLin
{
    public interface IInvestmentPriceCache
    {
        event EventHandler PricesChanged;
        void InitPrices(string nameInvestment, IProcess process);

        void FillPrices(string nameInvestment, int improvement, IProcess process);

        double GetPrice(string nameInvestment, int multiplier);

        PriceRevenuStruct GetPriceAndRevenue(string nameInvestment, int multiplier,IPlayerWallet playerWallet);

        bool CanImprove(string nameInvestment, IPlayerWallet playerWallet, int multiplier);
    }
}
