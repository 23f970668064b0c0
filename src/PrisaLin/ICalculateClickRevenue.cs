// Service contract: the money one tap on the screen earns (CalculateClickRevenue).
namespace PrisaLin
{
    public interface ICalculateClickRevenue
    {
        MoneyData GetClickRevenu();

        // Named createNew/coef here because ModifiedMoneyByCrewMembers calls it with those names.
        MoneyData GetClickRevenu(int shipLevel, bool createNew, double coef);
    }
}
