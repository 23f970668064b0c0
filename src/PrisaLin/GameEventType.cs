// Kinds of game events that EventsChecker reports to the menu.
namespace PrisaLin
{
    public enum GameEventType
    {
        Investment,
        ShipRoom,
        Team,
    }
}
