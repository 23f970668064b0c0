/*
 * Returns adjusted investment revenue, with createNew and ignoreBoosts flags.
 */
namespace PrisaLin
{
    public interface IModifiedInvestmentRevenue
    {
        MoneyData GetModifiedInvestmentRevenu(MoneyData money, bool createNew, bool ignoreBoosts);
    }
}
