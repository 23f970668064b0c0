/*
 * Undefined at 0, then four two-letter members valued 1 to 4.
 */
namespace PrisaLin
{
    public enum TypeColor
    {
        Undefined,
        SC,
        HC,
        PC,
        IC,
    }
}
