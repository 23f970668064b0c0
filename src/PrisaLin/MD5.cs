// MD5 message digest (RFC 1321) built on Digest and MD5Helper: setting Value hashes it into FingerPrint.
using System;

namespace PrisaLin
{
    public class MD5
    {
        // Left-rotation amounts, four per round.
        private static readonly ushort[] Shifts = { 7, 12, 17, 22, 5, 9, 14, 20, 4, 11, 16, 23, 6, 10, 15, 21 };

        // T[i] = floor(|sin(i + 1)| * 2^32).
        private static readonly uint[] T = BuildTable();

        private string _value = string.Empty;
        private string _fingerPrint = Calculate(new byte[0]);

        /// <summary>
        /// Raised before a new value is hashed, and after with its fingerprint.
        /// </summary>
        public event EventHandler<MD5ChangingEventArgs> ValueChanging;
        public event EventHandler<MD5ChangedEventArgs> ValueChanged;

        /// <summary>
        /// Each char is hashed as its low byte (as the event args store it), so ASCII text gives
        /// the standard MD5 of its bytes.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (ValueChanging != null)
                    ValueChanging(this, new MD5ChangingEventArgs(value));

                var data = new MD5ChangingEventArgs(value).NewData;
                _value = value;
                _fingerPrint = Calculate(data);

                if (ValueChanged != null)
                    ValueChanged(this, new MD5ChangedEventArgs(value, _fingerPrint));
            }
        }

        /// <summary>
        /// The hash of Value as 32 hex digits, uppercase (Digest.ToString).
        /// </summary>
        public string FingerPrint
        {
            get { return _fingerPrint; }
        }

        private static uint[] BuildTable()
        {
            var table = new uint[64];
            for (int i = 0; i < 64; i++)
                table[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
            return table;
        }

        private static string Calculate(byte[] data)
        {
            // Padding: 0x80, zeros up to 56 mod 64, then the length in bits, little-endian.
            int size = ((data.Length + 8) / 64 + 1) * 64;
            var message = new byte[size];
            Array.Copy(data, message, data.Length);
            message[data.Length] = 0x80;
            ulong bits = (ulong)data.Length * 8;
            for (int i = 0; i < 8; i++)
                message[size - 8 + i] = (byte)(bits >> (8 * i));

            var digest = new Digest();
            var x = new uint[16];
            for (int block = 0; block < size; block += 64)
            {
                for (int i = 0; i < 16; i++)
                {
                    int at = block + i * 4;
                    x[i] = (uint)(message[at] | message[at + 1] << 8 | message[at + 2] << 16 | message[at + 3] << 24);
                }
                TransformBlock(digest, x);
            }
            return digest.ToString();
        }

        private static void TransformBlock(Digest digest, uint[] x)
        {
            uint a = digest.A, b = digest.B, c = digest.C, d = digest.D;
            for (int i = 0; i < 64; i++)
            {
                int round = i / 16;
                uint f;
                int k;
                switch (round)
                {
                    case 0:
                        f = (b & c) | (~b & d);
                        k = i;
                        break;
                    case 1:
                        f = (d & b) | (~d & c);
                        k = (5 * i + 1) % 16;
                        break;
                    case 2:
                        f = b ^ c ^ d;
                        k = (3 * i + 5) % 16;
                        break;
                    default:
                        f = c ^ (b | ~d);
                        k = (7 * i) % 16;
                        break;
                }
                uint next = d;
                d = c;
                c = b;
                b = b + MD5Helper.RotateLeft(a + f + T[i] + x[k], Shifts[round * 4 + i % 4]);
                a = next;
            }
            digest.A += a;
            digest.B += b;
            digest.C += c;
            digest.D += d;
        }
    }
}
