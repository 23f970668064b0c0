/*
 * Event arguments that carry a private byte copy of the data about to change, with no fingerprint.
 */
using System;

namespace PrisaLin
{
    public class MD5ChangingEventArgs : EventArgs
    {
        public readonly byte[] NewData;

        public MD5ChangingEventArgs(byte[] data)
        {
            // The copy keeps later changes to the caller's array out of NewData.
            byte[] dataStore = new byte[data.Length];
            for (int index = 0; index < data.Length; index++)
                dataStore[index] = (byte) data[index];
            NewData = dataStore;
        }

        public MD5ChangingEventArgs(string data)
        {
            // Casting each char to byte keeps only its low eight bits, giving one byte per
            // character.
            byte[] dataStore = new byte[data.Length];
            for (int index = 0; index < data.Length; index++)
                dataStore[index] = (byte) data[index];
            NewData = dataStore;
        }
    }
}
