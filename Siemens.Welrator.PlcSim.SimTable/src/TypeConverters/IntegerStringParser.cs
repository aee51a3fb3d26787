/*
 * Parses integer text in a given number base into a signed or unsigned value that must fit a
 * chosen bit width. Each public method looks up a converter by width (1, 8, 16, 32 or 64) in one
 * of two tables and calls it. The System.Convert overloads throw OverflowException when the text
 * does not fit the width, and the 1-bit converters check the 0..1 range themselves. A width that
 * is not a key throws KeyNotFoundException from the dictionary indexer.
 */
using System;
using System.Collections.Generic;
using Convert = System.Convert;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class IntegerStringParser
    {
        /// <summary>
        /// Keys are bit widths. Convert.ToSByte with base 16 reads the text as two's complement, so
        /// "FF" at width 8 gives -1 rather than overflowing.
        /// </summary>
        private readonly Dictionary<long, Func<string, int, long>> SignedConversionsByWidth = new Dictionary<long, Func<string, int, long>>
        {
            {1, ToInt1},
            {8, (s, i)=>Convert.ToSByte(s, i) },
            {16, (s,i)=>Convert.ToInt16(s,i)},
            {32, (s,i)=>Convert.ToInt32(s, i)},
            {64, (s,i)=>Convert.ToInt64(s,i)}
        };

        private readonly Dictionary<long, Func<string, int, ulong>> UnsignedConversionsByWidth = new Dictionary<long, Func<string, int, ulong>>
        {
            {1, ToUInt1},
            {8, (s, i)=>Convert.ToByte(s,i)},
            {16, (s, i) => Convert.ToUInt16(s, i)},
            {32, (s,i)=>Convert.ToUInt32(s, i)},
            {64, (s,i)=>Convert.ToUInt64(s,i)}
        };

        /// <summary>
        /// Parses as an sbyte first and then accepts only 0 or 1. For example, "1" gives 1, while
        /// "2", "-1" or hex "FF" (which is -1) throw OverflowException.
        /// </summary>
        private static long ToInt1(string inputString, int numberBase)
        {
            sbyte result = Convert.ToSByte(inputString, numberBase);
            if (result > 1 || result < 0)
            {
                throw new OverflowException("Value does not fit in one bit");
            }
            return result;
        }

        /// <summary>
        /// Unsigned 1-bit case: the text is parsed as a byte and only 0 or 1 is returned, so "2"
        /// throws OverflowException.
        /// </summary>
        private static ulong ToUInt1(string inputString, int numberBase)
        {
            byte result = Convert.ToByte(inputString, numberBase);
            if (result > 1 || result < 0)
            {
                throw new OverflowException("Value does not fit in one bit");
            }
            return result;
        }

        /// <summary>
        /// bitWidth must be one of the table keys; any other value throws KeyNotFoundException
        /// before any parsing happens.
        /// </summary>
        public long ParseSignedInteger(long bitWidth, string inputString, int numberBase)
        {
            return SignedConversionsByWidth[bitWidth](inputString, numberBase);
        }

        public ulong ParseUnsignedInteger(long bitWidth, string inputString, int numberBase)
        {
            return UnsignedConversionsByWidth[bitWidth](inputString, numberBase);
        }
    }
}
