/*
 * Room types: Undefined at 0 and Bridge at 1.
 */
namespace PrisaLin
{
    public enum TypeOfRoom
    {
        Undefined,
        Bridge,
    }
}
