/*
 * Reads duration literals through ValueParser.ReadTime with caller-supplied limits and a zero
 * IecTimeSpan as third base value. Values finer than the configured precision are rejected.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class TimeCodec : TypeCodec
    {
        private readonly int m_Precision;

        public TimeCodec(IComparable min, IComparable max, int precision)
            : base(min, max, (IComparable)new IecTimeSpan())
        {
            m_Precision = precision;
        }

        public override ParseResult<object> ReadValue(InputScanner input)
        {
            ParseResult<IecTimeSpan> time = ValueParser.ReadTime(input);
            if (time.Status == ParseStatus.Ok)
            {
                // Precision is in nanoseconds and must be nonzero. With 1000000, a parsed 1.5ms
                // (1,500,000 ns) leaves remainder 500,000 and yields Precision.
                if (time.Value.TotalNanoseconds % m_Precision != 0)
                {
                    return new ParseResult<object>(ParseStatus.Precision, null);
                }
            }
            return new ParseResult<object>(time.Status, time.Value);
        }
    }
}
