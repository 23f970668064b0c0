/*
 * Point map that returns a random free point and a work target as ints.
 */
namespace PrisaLin
{
    public interface IRoomsMap
    {
        int GetRandomFreePoint();
        int GetWorkTarget();
    }
}
