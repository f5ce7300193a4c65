/*
 * Converts an int to a byte array or hex text, starting from the big-endian order that reversing
 * BitConverter output gives on a little-endian machine.
 */
using System;

namespace ObdeVik
{
    public static class ExtInt
    {
        public static byte[] AsBytes(this int number, bool isMSB, int numPlaces = 0)
        {
            byte[] dataSize = BitConverter.GetBytes(number);
            Array.Reverse(dataSize);
            // numPlaces keeps that many low-order bytes, so 0x1234 with 2 gives 12 34. Any other
            // value, including the default 0, keeps all four.
            switch (numPlaces)
            {
                case 4: break;
                case 3: dataSize = ExtBytes.RemoveBytes(dataSize, 0, 1); break;
                case 2: dataSize = ExtBytes.RemoveBytes(dataSize, 0, 2); break;
                case 1: dataSize = ExtBytes.RemoveBytes(dataSize, 0, 3); break;
            }
            // When isMSB is true, the bytes go back to least-significant first.
            if (isMSB)
                Array.Reverse(dataSize);
            return dataSize;
        }
        public static string AsHex(this int number, bool isMSB, bool removeSplitter = false)
        {
            byte[] dataSize = BitConverter.GetBytes(number);
            Array.Reverse(dataSize);
            // Leading zero bytes are dropped but one byte always remains, so 0x00001234 gives 12
            // 34 and 0 gives 00.
            dataSize = dataSize[0] == 0 && dataSize[1] == 0 && dataSize[2] == 0 ? ExtBytes.RemoveBytes(dataSize, 0, 3) :
                (dataSize[0] == 0 && dataSize[1] == 0) ? ExtBytes.RemoveBytes(dataSize, 0, 2) :
                (dataSize[0] == 0) ? ExtBytes.RemoveBytes(dataSize, 0, 1) : dataSize;
            if (isMSB)
                Array.Reverse(dataSize);
            return ExtBytes.AsHex(dataSize, removeSplitter);
        }
    }
}
