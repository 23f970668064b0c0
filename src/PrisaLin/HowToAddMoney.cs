// How added money is shown arriving in the wallet.
namespace PrisaLin
{
    public enum HowToAddMoney
    {
        Undefined,
        FromCenter,
    }
}
