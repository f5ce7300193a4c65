/*
 * Byte and byte-array extension helpers that slice, remove, join and render bytes as text, hex or
 * Base64. Each array method builds a new result array and fills it with Array.Copy, except
 * AppendBytes, which returns the source array itself when there is nothing to append.
 */
using System;
namespace ObdeVik
{
    public static class ExtByte
    {
        public static string AsHex(this byte number)
        {
            // Format "X" gives uppercase hex with no padding, so 10 becomes "A" and 255 becomes
            // "FF".
            return number.ToString("X");
        }
    }
    public static class ExtBytes
    {
        // STRING MODIFY
        public static byte[] SubBytes(this byte[] bSource, int startIdx, int count = 0)
        {
            return SubBytes(bSource, (uint)startIdx, (uint)count);
        }

        public static byte[] SubBytes(this byte[] bSource, uint startIdx, uint count = 0)
        {
            uint lenghtBytes = (uint)bSource.Length;
            byte[] resultBytes;

            if (startIdx != 0)
                lenghtBytes = lenghtBytes - startIdx;

            // A count of 0 means "up to the end": for 10 bytes, start 3 with count 0 gives 7 bytes
            // from index 3, while start 3 with count 4 gives just 4 bytes.
            if (count != 0)
                lenghtBytes = count;

            resultBytes = new byte[lenghtBytes];
            Array.Copy(bSource, startIdx, resultBytes, 0, resultBytes.Length);

            return resultBytes;
        }

        public static byte[] RemoveBytes(this byte[] bSource, int startIdx, int count)
        {
            var tmp = new byte[bSource.Length - count];
            Array.Copy(bSource, 0, tmp, 0, startIdx);
            // This skips the removed span: for 10 bytes, start 2 and count 3 give 7 bytes, holding
            // indexes 0-1 followed by 5-9.
            Array.Copy(bSource, startIdx + count, tmp, startIdx, bSource.Length - startIdx - count);
            return tmp;
        }

        public static byte[] PrependBytes(this byte[] bSource, byte[] bPrepend)
        {
            var tmp = new byte[bSource.Length + bPrepend.Length];
            Array.Copy(bPrepend, 0, tmp, 0, bPrepend.Length);
            Array.Copy(bSource, 0, tmp, bPrepend.Length, bSource.Length);
            return tmp;
        }

        public static byte[] AppendBytes(this byte[] bSource, byte[] bAppend)
        {
            if (bAppend == null || bAppend.Length == 0)
                return bSource;
            var tmp = new byte[bSource.Length + bAppend.Length];
            Array.Copy(bSource, 0, tmp, 0, bSource.Length);
            Array.Copy(bAppend, 0, tmp, bSource.Length, bAppend.Length);
            return tmp;
        }

        public static string AsString(this byte[] input, System.Text.Encoding enc)
        {
            return enc.GetString(input);
        }

        public static string AsString1252(this byte[] input)
        {
            return input.AsString(System.Text.Encoding.GetEncoding(1252));
        }

        public static string AsHex(this byte[] input, bool removeSplitter = false)
        {
            if (removeSplitter)
                return BitConverter.ToString(input).Replace("-", "");
            return BitConverter.ToString(input);
        }

        public static string AsBase64(this byte[] input)
        {
            return Convert.ToBase64String(input);
        }
    }

}
