/*
 * Reads and writes a non-negative float counted in milliseconds, bounded by 0 and float.MaxValue.
 * FormatValue always appends ms, which ReadValue accepts back.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class SDTimeCodec : TypeCodec
    {
        public SDTimeCodec()
            : base((IComparable)0f, (IComparable)3.4028234663852886E+38f, (IComparable)((float)0)) { }

        public override ParseResult<object> ReadValue(InputScanner input)
        {
            ParseResult<float> result = ValueParser.ReadReal(input);
            if (result.Status == ParseStatus.Ok)
            {
                // SkipToken's result is ignored, so the suffix is optional: 250 and 250ms both
                // parse.
                input.SkipToken("ms");
            }
            return new ParseResult<object>(result.Status, result.Value);
        }

        public override string FormatValue(object value)
        {
            return ValueFormatter.FormatReal((float)value) + "ms";
        }
    }
}
