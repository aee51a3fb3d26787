/*
 * Builds an IntegerConverter for uint that parses and formats through System.Convert in the given
 * base, optionally zero-padded.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.TypeConverters
{
    public static class IntegerConverterCreator
    {
        public static IntegerConverter<uint> UintConverter(NumberFormat fromBase, int numDigits = 0)
        {
            return new IntegerConverter<uint>(Convert.ToUInt32, (v, b) => Convert.ToString(v, b), Convert.ToUInt32,
                fromBase, numDigits);
        }
    }
}
