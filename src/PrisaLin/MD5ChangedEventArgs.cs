/*
 * Event arguments that carry a private copy of the new data as bytes, together with a fingerprint
 * string.
 */
using System;

namespace PrisaLin
{
    public class MD5ChangedEventArgs : EventArgs
    {
        public readonly byte[] NewData;
        public readonly string FingerPrint;

        public MD5ChangedEventArgs(byte[] data, string HashedValue)
        {
            // The array is copied element by element, so later changes to the caller's array do
            // not show through NewData.
            byte[] dataStore = new byte[data.Length];
            for (int index = 0; index < data.Length; index++)
                dataStore[index] = (byte) data[index];
            NewData = dataStore;
            FingerPrint = HashedValue;
        }

        public MD5ChangedEventArgs(string data, string HashedValue)
        {
            // Each char is cast to its low byte, so 'A' (65) stays 65 but a char of 256 becomes 0.
            // The array length equals the character count.
            byte[] dataStore = new byte[data.Length];
            for (int index = 0; index < data.Length; index++)
                dataStore[index] = (byte) data[index];
            NewData = dataStore;
            FingerPrint = HashedValue;
        }
    }
}
