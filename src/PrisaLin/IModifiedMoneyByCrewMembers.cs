/*
 * Returns the crew-based money adjustment for a given ValueType.
 */
namespace PrisaLin
{
    public interface IModifiedMoneyByCrewMembers
    {
        MoneyData GetModifiedMoneyByCrewMembers(ValueType type);
    }
}
