/*
 * Standard MD5 initial words A to D; uint is needed since B and C exceed int range.
 */
namespace PrisaLin
{
    public enum MD5InitializerConstant : uint
    {
        A = 0x67452301,
        B = 0xefcdab89,
        C = 0x98badcfe,
        D = 0x10325476
    }
}
