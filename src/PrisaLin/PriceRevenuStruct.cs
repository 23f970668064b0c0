// Price and revenue of an investment upgrade bought with a multiplier (InvestmentPriceItem).
namespace PrisaLin
{
    public struct PriceRevenuStruct
    {
        public double _price;
        public double _revenue;
        public int _multiplier;
    }
}
