/*
 * Holds the four 32-bit words of an MD5 state, which start at the MD5 initial values, and formats
 * them as a 32-character hex string.
 */
namespace PrisaLin
{
    public sealed class Digest
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;

        public Digest()
        {
            this.A = 0x67452301;
            this.B = 0xEFCDAB89;
            this.C = 0x98BADCFE;
            this.D = 0x10325476;
        }

        public override string ToString()
        {
            // Each word is byte-reversed before formatting, so A = 0x67452301 prints as
            // "01234567".
            string final = MD5Helper.ReverseByte(A).ToString("X8") + MD5Helper.ReverseByte(B).ToString("X8")
                           + MD5Helper.ReverseByte(C).ToString("X8") + MD5Helper.ReverseByte(D).ToString("X8");
            return final;
        }
    }
}
