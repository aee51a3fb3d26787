/*
 * Handles 32-bit floating-point values: the base gets -float.MaxValue and float.MaxValue as limits
 * and zero as third value. Reading goes through ValueParser.ReadReal and writing through
 * ValueFormatter.FormatReal.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class RealCodec : TypeCodec
    {
        public RealCodec()
            : base((IComparable)((float)-3.4028234663852886E+38), (IComparable)((float)3.4028234663852886E+38), (IComparable)((float)0))
            { }

        public override ParseResult<object> ReadValue(InputScanner input)
        {
            ParseResult<float> num = ValueParser.ReadReal(input);
            // The float result is boxed even when the status is not Ok, in which case ReadReal has
            // already set it to 0.
            return new ParseResult<object>(num.Status, num.Value);
        }

        public override string FormatValue(object value)
        {
            // The value must be a boxed float; any other boxed type throws InvalidCastException on
            // unboxing.
            return ValueFormatter.FormatReal((float)value);
        }
    }
}
