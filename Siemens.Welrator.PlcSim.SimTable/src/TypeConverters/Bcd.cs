namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides helper functions to handle BCD
    /// </summary>
    public class Bcd
    {
        /// <summary>
        /// Yields exactly digitsToEncode digits, lowest first. Higher digits are dropped and
        /// missing ones come out as 0. A negative digit throws on the byte cast.
        /// </summary>
        private IEnumerable<byte> GetReversedBcdDigits(decimal value, int digitsToEncode)
        {
            while (digitsToEncode > 0)
            {
                decimal digit = value % 10;
                yield return (byte)digit;
                value = value / 10;
                --digitsToEncode;
            }
        }
        /// <summary>
        /// Returns the bytes with BCD values of the passed decimal 'value'.
        /// </summary>
        /// <param name="value">The value to convert to BCD and return as bytes.</param>
        /// <param name="digitsToEncode">The number of digits to encode.</param>
        /// <returns></returns>
        public IEnumerable<byte> GetBcdDigitsAsBytes(decimal value, int digitsToEncode)
        {
            // The digits are produced lowest first, so the list is reversed here to get a correct result.
            return GetReversedBcdDigits(value, digitsToEncode).Reverse();
        }

        /// <summary>
        /// Expands the content of all passed bytes to two bytes: all high order nibbles at
        /// even indices, all low order nibbles at indices with odd numbers
        /// </summary>
        /// <param name="bytes">The bytes to expand.</param>
        /// <returns>The expanded content of bytes as bytes</returns>
        public IEnumerable<byte> ExpandNibbles(IEnumerable<byte> bytes)
        {
            // For example, 0x59 gives 5 and then 9. Non-BCD bytes can produce nibbles from 10 to
            // 15.
            foreach (var b in bytes)
            {
                // avoid negative nibbles by forcing to uint8
                yield return (byte)((b >> 4) & 0xF);
                yield return (byte)(b & 0xF);
            }
        }

        /// <summary>
        /// Transforms the bytes in 'expandedNibbles' into a (hopefully) human readable string.
        /// A c-style string is intended ...
        /// </summary>
        /// <param name="nibbles">bytes to translate to a human readable string.</param>
        /// <returns>The human readable and so far unverified string.</returns>
        public IEnumerable<String> GetBcdAsString(IEnumerable<byte> nibbles)
        {
            // Produces one string per nibble, so values from 10 to 15 become two-character
            // strings.
            return nibbles.Select(nibble => nibble.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Compacts the content of pair-wise bytes into on one byte. Thereby the bytes with even
        /// indexes go to the higher nibbles of the resulting byte  the odd numbered to the
        /// lower nibbles. The other way around is not intended.
        /// </summary>
        /// <remarks>
        /// Unverified: The contents are supposed to be numers that are not greater in value
        ///  than the biggest number that can be stored in a nibble.
        /// </remarks>
        /// <param name="nibbles">Bytes with values ranging in their capacities of 'nibbles'.</param>
        /// <returns>The contents separated into nibbles chunck wise compacted into bytes.</returns>
        public byte[] CompactNibbles(IEnumerable<byte> nibbles)
        {
            // Pairs are packed high then low, so {1, 2, 3, 4} gives {0x12, 0x34}. With an odd
            // count the last byte stands alone: {1, 2, 3} gives {0x12, 0x03}.
            return nibbles.Select((b, idx) => new { b, idx })
                .GroupBy(b => b.idx / 2, b => b.b)
                .Select(ng => ng.Aggregate((l, r) => (byte)((l << 4) | r))).ToArray();
        }
    }
}
