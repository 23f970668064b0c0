/*
 * Five menu buttons valued 0 to 4; Count equals 5.
 */
namespace PrisaLin
{
    public enum MenuButtons
    {
        InvestmentsButton,
        ShipButton,
        MissionsButton,
        CrewButton,
        ShopButton,
        Count,
    }
}
