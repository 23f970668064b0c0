/*
 * Returns click revenue adjusted by coef, with a createNew flag.
 */
namespace PrisaLin
{
    public interface IModifiedClickRevenue
    {
        MoneyData GetModifiedClickRevenu(MoneyData money, double coef, bool createNew);
    }
}
