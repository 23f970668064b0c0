// A plain copy of the four currencies of a MoneyData (MoneyData.GetStruct).
namespace PrisaLin
{
    public struct MoneyStruct
    {
        public double SoftCurrency;
        public double HardCurrency;
        public double PrestigeCurrency;
        public double IntelCurrency;
    }
}
