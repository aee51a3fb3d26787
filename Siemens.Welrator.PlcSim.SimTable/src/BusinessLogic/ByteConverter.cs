/*
 * Edits single bits of a monitored byte. BitValue reads the eight MonitorBit attributes of a row
 * into an array holding one byte per bit. It replaces the entry for the requested bit with the
 * first byte of the user's value, weights the entries into a number and returns that number as a
 * one-byte ValueConcrete. Missing input or attributes yield null. ModifiedValue turns a forced
 * byte into a value shaped like the user input, and IsEqual compares byte arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.SimTable.DomainGrid;
using ValueConcrete = Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable.ValueConcrete;


namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    /// <summary>
    /// convert 8 bytes to byte-integer
    /// </summary>
    public static class ByteConverter
    {
        [CanBeNull]
        private static byte[] ReadByteValue(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                return null;
            }
            var allBits = AttributeManager.BitAttributNames();
            // Each bit attribute is looked up separately, and a single null among them makes the
            // whole byte unreadable.
            ValueConcrete[] bits =
                allBits.Select(attribName => AttributeManager.AttributeValue(coreObject, attribName)).ToArray();
            if (bits.Any(bit => bit == null))
            {
                return null;
            }

            byte[] bytes = new byte[8];
            int i = 0;
            // Only the first byte of each attribute blob is kept, so entry i holds bit i.
            foreach (byte[] x in bits.Select(valueConctrete => valueConctrete.Value.ReadToArray()))
            {
                bytes[i] = x[0];
                i++;
            }
            return bytes;
        }

        //// Convert bytes to decimal integer
        private static int DecConverter(IList<byte> input)
        {
            // Entry i contributes 2^i only when it is exactly 1, so {1,0,1,0,0,0,0,0} gives 1 + 4
            // = 5.
            var exponential = new[] {1, 2, 4, 8, 16, 32, 64, 128};
            int result = 0;

            // Fewer than eight entries yield -1, which BitValue rejects as out of range.
            if (input.Count < 8)
            {
                return -1;
            }

            for (int i = 0; i < 8; i++)
            {
                if (input[i] == 1)
                {
                    result += exponential[i];
                }
            }

            return result;
        }

        public static ValueConcrete BitValue(ICoreObject coreObject, int bitNumber, object value)
        {
            if (coreObject == null)
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            if (!(value is ValueConcrete))
            {
                return null;
            }

            var userInput = ((ValueConcrete) value).Value.ReadToArray();
            if (userInput.Length == 0)
            {
                return null;
            }

            var currentBits = ReadByteValue(coreObject);
            if (currentBits == null)
            {
                return null;
            }

            // Example: current bits {0,1,0,0,0,0,0,0} (value 2) and input {1} for bit 0 give
            // {1,1,0,0,0,0,0,0}, so the returned blob is {3}.
            var byteAddress = ByteReader(currentBits, userInput, bitNumber);

            var byteValue = DecConverter(byteAddress);
            if (byteValue < 0 || byteValue > 255)
                    {
                return null;
            }

            byte[] blobconvert = { Convert.ToByte(byteValue) };

            return new ValueConcrete()
            {
                Value = new CoreBlob(blobconvert)
            };
        }

        private static byte[] ByteReader(IList<byte> valueBytes, IList<byte> byteVal, int bitNumber)
        {
            if (valueBytes.Count == 0)
            {
                return null;
            }

            // Copies the first eight entries so the caller's current bits stay unchanged.
            // bitNumber must lie between 0 and 7.
            byte[] ret = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                ret[i] = valueBytes[i];
            }

            ret[bitNumber] = byteVal[0];

            return ret;
        }

        private static byte[] ReadByteValue(object value)
        {
            if (value == null || !(value is IImmediateModify))
            {
                return null;
            }

            var attributes = value as IImmediateModify;

            // Input flagged as invalid is not converted.
            if (attributes?.InvalidInput != "")
            {
                return null;
            }

            return attributes.Value.ReadToArray();
        }

        public static bool IsEqual(byte[] b1, byte[] b2)
        {
            if (b1 == null || b2 == null || b1.Length != b2.Length)
            {
                return false;
            }

            // Returns true only when no position differs. Two null arrays also compare as false.
            return !b1.Where((t, i) => t != b2[i]).Any();
        }

        public static byte[] ModifiedValue(IAddress address, byte[] forcedValue, object value)
        {
            var userInput = ReadByteValue(value);
            if (forcedValue == null)
            {
                return null;
            }
            if (userInput == null)
            {
                return null;
            }

            // Example: user input {1,2,3,4} with forcedValue {7} becomes {0,0,0,7}, keeping the
            // input's length and placing the forced byte last.
            for (int i = 0; i < userInput.Length; i++)
            {
                userInput[i] = 0;
            }
            userInput[userInput.Length - 1] = forcedValue[0];

            return userInput;
        }
    }
}
