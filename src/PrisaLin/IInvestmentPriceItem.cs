/*
 * Price data for one investment. It mirrors IInvestmentPriceCache without the name key, and
 * Fillprices starts from a given level.
 */
namespace PrisaLin
{
    public interface IInvestmentPriceItem
    {
        double GetPrice(int multiplier);

        PriceRevenuStruct GetPriceAndRevenue(int multiplier);
        bool CanImprove(IPlayerWallet playerWallet, int multiplier);

        void Fillprices(int fromLevel, IProcess process);

        void InitPrices(IProcess process);
    }
}
