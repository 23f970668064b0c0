/*
 * Change kinds: Undefined 0 and default, Buy 1, Improvement 2.
 */
namespace PrisaLin
{
    public enum TypeOfChange
    {
        Undefined,
        Buy,
        Improvement,
    }
}
