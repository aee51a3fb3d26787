/*
 * Reads and writes a time of day held as nanoseconds since midnight, parsed by
 * ValueParser.ReadTimeOfDay and printed by ToTimeOfDayString. Values that are not multiples of the
 * precision are rejected.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class TimeOfDayCodec : TypeCodec
    {
        private readonly int m_Precision;

        /// <summary>
        /// The maximum is one day (86,400,000,000,000 ns) minus one precision step; with precision
        /// 1,000,000 that is 23:59:59.999.
        /// </summary>
        public TimeOfDayCodec(int precision)
            : base((IComparable)new IecTimeSpan(), (IComparable)new IecTimeSpan(86400000000000L - precision), (IComparable)new IecTimeSpan())
        {
            m_Precision = precision;
        }

        public override ParseResult<object> ReadValue(InputScanner input)
        {
            ParseResult<IecTimeSpan> value = ValueParser.ReadTimeOfDay(input);
            if (value.Status == ParseStatus.Ok)
            {
                if (value.Value.TotalNanoseconds % m_Precision != 0)
                {
                    return new ParseResult<object>(ParseStatus.Precision, null);
                }
            }
            return new ParseResult<object>(value.Status, value.Value);
        }
        public override string FormatValue(object value)
        {
            return ((IecTimeSpan)value).ToTimeOfDayString();
        }
    }
}
