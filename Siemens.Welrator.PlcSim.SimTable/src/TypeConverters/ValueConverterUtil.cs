/*
 * Byte and digit helpers for value converters: cutting a number down to its low-order bytes,
 * grouping digits with underscores, and counting the bytes a signed value needs.
 */
using System;
using System.Linq;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class ValueConverterUtil
    {
        public byte[] GetLowOrderBytes(long bitsToInclude, ulong value)
        {
            var reversedBytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(reversedBytes);

            // Takes bitsToInclude/8 bytes, at least one, so 16 gives 2 and 1 gives 1. Tail
            // receives the big-endian array.
            var numLowOrderBytes = Math.Max((int) bitsToInclude/8, 1);
            return reversedBytes.Tail(numLowOrderBytes).ToArray();
        }

        public string InsertUnderscoreDigitSeperator(string numberString)
        {
            // Inserts an underscore every four digits from the right, moving leftwards so earlier
            // indices stay valid; "123456789" becomes "1_2345_6789".
            for (var idx = numberString.Length - 4; idx > 0; idx-=4)
            {
                numberString = numberString.Insert(idx, "_");
            }
            return numberString;
        }

        private bool IsSignificant(byte b, byte signBit)
        {
            for (int i = 0; i < 8; i++)
            {
                if ((b&1) != signBit)
                    return false;

                b = (byte)(b >> 1);
            }
            return true;
        }

        private bool StartWithSignBit(byte b, byte signBit)
        {
            return (b >> 7) == signBit;
        }

        public int CountSignificantBytesOfSignedValue(byte[] bytes)
        {
            // Host-order bytes are read big-endian. Leading bytes that are pure sign fill (0x00 or
            // 0xFF) are dropped, and one byte is added back when the next byte's top bit differs
            // from the sign. Big-endian 00 80 counts 2, all 0xFF counts 0, and an empty array
            // makes First throw.
            var bigEndBytes = BitConverter.IsLittleEndian 
                ? bytes.Reverse().ToList() 
                : bytes.ToList();
            
            var signBit = (byte) (bigEndBytes.First() >> 7);
            
            var sigBytes = bigEndBytes.TakeWhile(b => IsSignificant(b, signBit)).ToList();
            var numSignificantBytes = bytes.Length - sigBytes.Count();

            if (numSignificantBytes == 0)
                return 0;

            var nextSignificantByte = bigEndBytes.Skip(sigBytes.Count()).First();
            if (!StartWithSignBit(nextSignificantByte, signBit))
                numSignificantBytes++;

            return numSignificantBytes;
        }
    }
}
