/*
 * Converts unsigned decimal text to a big-endian byte array sized to the bit count, and back,
 * parsing through IntegerStringParser with radix 10.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    internal class ValueConverterUnsigned :
        PaddingValueConverter
    {
        private readonly IntegerStringParser IntParser;

        public ValueConverterUnsigned(IntegerStringParser intParser)
        {
            IntParser = intParser;
        }

        public override byte[] ConvertFromString(long bitCount, string inputString)
        {
            var reversedBytes = BitConverter.GetBytes(IntParser.ParseUnsignedInteger(bitCount, inputString, 10));

            if (BitConverter.IsLittleEndian)
                Array.Reverse(reversedBytes);

            // The size is bitCount/8 bytes, at least one, and only that many trailing low-order
            // bytes are kept; for example, eight bytes at bitCount 16 skip the first six.
            var sizeInBytes = Math.Max((int) bitCount/8, 1);

            var extraByteCount = reversedBytes.Length - sizeInBytes;
            return reversedBytes.Skip(extraByteCount).ToArray();
        }

        protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
        {
            // Folds the bytes most-significant first, so {0x01, 0x2C} gives 300.
            return Convert.ToString(GetUInt64(bytes));
        }

        public override Format Format
        {
            get { return Format.Unsigned; }
        }

        private static ulong GetUInt64(byte[] data)
        {
            //Convert to number doesn't work correctly with arrays with za leading 0x00, so we do it manually
            return data.Aggregate<byte, ulong>(
                0,
                (current, element) => (current << 8) | element);
        }
    }
}
