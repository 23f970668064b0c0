/*
 * Static bit-manipulation helpers for the MD5 code; the private constructor prevents instances.
 */
namespace PrisaLin
{
    public sealed class MD5Helper
    {
        MD5Helper()
        {
        }

        public static uint RotateLeft(uint uiNumber, ushort shift)
        {
            // For example, RotateLeft(0x80000001, 1) gives 0x00000003. A shift of 0 makes the
            // right shift 32, which C# masks to 0, so the value is returned unchanged.
            return ((uiNumber >> (32 - shift)) | (uiNumber << shift));
        }

        public static uint ReverseByte(uint uiNumber)
        {
            // Swaps byte order, so 0x12345678 becomes 0x78563412.
            return (((uiNumber & 0x000000FF) << 24) | ((uiNumber & 0xFF000000) >> 24) |
                    ((uiNumber & 0x00FF0000) >> 8) | ((uiNumber & 0x0000FF00) << 8));
        }
    }
}
