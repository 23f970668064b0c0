// Contract of the boss ship holder (BossShipHolder); nothing is called through it.
namespace PrisaLin
{
    public interface IBossShipHolder
    {
    }
}
