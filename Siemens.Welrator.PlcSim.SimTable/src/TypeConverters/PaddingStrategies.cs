/*
 * Resizes byte arrays that hold the most significant byte first to the byte width of a bit count.
 * Integers get leading zero or sign bytes, and floats are converted between single and double
 * precision.
 */
namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using System;
    using System.Linq;

    internal static class PaddingStrategies
    {
        public static byte[] LeftPad(long bitCount, byte[] bytes)
        {
            // Example: bitCount 32 with a 2-byte array gives missing = 2. Longer arrays are never
            // cut; they come back as an unchanged copy.
            var missing = ((int)(bitCount / 8)) - bytes.Length;

            if (missing < 1)
                missing = 0;

            return Enumerable.Repeat<byte>(0, missing).Concat(
                    bytes
                ).ToArray();
        }

        public static byte[] SignedPad(long bitCount, byte[] bytes)
        {
            var missing = ((int)(bitCount / 8)) - bytes.Length;

            if (missing < 1)
                missing = 0;

            // The fill byte follows the top bit of the first byte, so 0x80 padded to 16 bits gives
            // 0xFF 0x80. An empty array makes bytes[0] throw.
            return Enumerable.Repeat<byte>(bytes[0] >> 7 == 0 ? (byte)0 : (byte)255, missing).Concat(
                    bytes
                ).ToArray();
        }

        private static byte[] ExtendSingleToDouble(byte[] bytes)
        {
            // The array is reversed before and after BitConverter, which reads and writes in
            // machine order, little-endian on typical hosts.
            return BitConverter.GetBytes((double)BitConverter.ToSingle(bytes.Reverse().ToArray(), 0)).Reverse().ToArray();
        }

        private static byte[] ShrinkDoubleToSingle(byte[] bytes)
        {
            return BitConverter.GetBytes((float)BitConverter.ToDouble(bytes.Reverse().ToArray(), 0)).Reverse().ToArray();
        }

        public static byte[] FloatPad(long bitCount, byte[] bytes)
        {
            long byteCount = bitCount / 8;

            if (byteCount == bytes.Length)
            {
                return bytes;
            }

            if (bytes.Length == 4)
            {
                return ExtendSingleToDouble(bytes);
            }

            if (bytes.Length == 8)
            {
                return ShrinkDoubleToSingle(bytes);
            }

            // Other lengths are discarded and replaced by a zero of the requested width; widths
            // other than 4 or 8 bytes give null.
            if (byteCount == 4)
            {
                return BitConverter.GetBytes((float)0).Reverse().ToArray(); 
            }

            if (byteCount == 8)
            {
                return BitConverter.GetBytes((double)0).Reverse().ToArray();
            }

            return null;
        }
    }
}
