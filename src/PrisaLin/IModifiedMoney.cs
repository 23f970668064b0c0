/*
 * Returns money adjusted for a ValueType using a star system value and two flags.
 */
namespace PrisaLin
{
    public interface IModifiedMoney
    {
        MoneyData GetModifiedMoney(MoneyData money, ValueType type, bool createNew, double starSystemValue, bool ignoreBoosts);
    }
}
