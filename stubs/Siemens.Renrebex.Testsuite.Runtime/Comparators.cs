// Stand-in for the OPC UA / PLC test runtime: comparers for the date-and-time types the assert statements check.
using System;
using System.Globalization;
using Siemens.Renrebex.Testsuite.Runtime.Converters;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;

namespace Siemens.Renrebex.Testsuite.Runtime.Comparators
{
    /// <summary>Compares DATE_AND_TIME values (DateTime or literal text).</summary>
    public class DateTimeComparators : IDataTypeComparators
    {
        public int CompareValues(object actualValue, object expectedValue)
        {
            return Math.Sign(DateTime.Compare(ToDateTime(actualValue), ToDateTime(expectedValue)));
        }

        internal static DateTime ToDateTime(object value)
        {
            switch (value)
            {
                case DateTime time:
                    return time;
                case string text:
                    return DateTimeLiteral.Parse(text);
                case null:
                    throw new ArgumentNullException(nameof(value));
                default:
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>Compares DTL values (DateTime or literal text).</summary>
    public class DTLComparator : IDataTypeComparators
    {
        public int CompareValues(object actualValue, object expectedValue)
        {
            return Math.Sign(DateTime.Compare(DateTimeComparators.ToDateTime(actualValue), DateTimeComparators.ToDateTime(expectedValue)));
        }
    }

    /// <summary>Compares LDT values: DateTime, literal text, or nanoseconds since 1970-01-01.</summary>
    public class LDTComparator : IDataTypeComparators
    {
        private static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

        public int CompareValues(object actualValue, object expectedValue)
        {
            return Math.Sign(DateTime.Compare(ToDateTime(actualValue), ToDateTime(expectedValue)));
        }

        private static DateTime ToDateTime(object value)
        {
            switch (value)
            {
                case long nanoseconds:
                    return s_Epoch.AddTicks(nanoseconds / 100);
                case ulong unsignedNanoseconds:
                    return s_Epoch.AddTicks((long)(unsignedNanoseconds / 100));
                default:
                    return DateTimeComparators.ToDateTime(value);
            }
        }
    }
}
