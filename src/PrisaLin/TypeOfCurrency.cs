/*
 * Currency kinds; unlike TypeCurrency, Intel precedes Prestige here.
 */
namespace PrisaLin
{
    public enum TypeOfCurrency
    {
        Undefined,
        SoftCurrency,
        HardCurrency,
        IntelCurrency,
        PrestigeCurrency,
    }
}
