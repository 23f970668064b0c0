// Travel state of the ship: flying to the next system, or waiting at its end for the boss fight.
namespace PrisaLin
{
    public enum FlyState
    {
        Fly,
        WaitCombat,
    }
}
