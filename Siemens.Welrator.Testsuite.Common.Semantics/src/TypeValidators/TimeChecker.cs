/*
 * Validates a time literal. The text must start with time# or t# in any letter case, and the rest
 * goes to DataExtractor.GetTotalMilliSeconds. The resulting millisecond count is compared with
 * limits built in the constructor. Text containing a minus sign is checked by magnitude against
 * the negative limit, and other text against the positive one.
 */
using System;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class TimeChecker : ITypeChecker
    {
        //24 days 20 hours 31 minutes and 23 seconds and 647 milliseconds
        private readonly double m_MinLimit;

        private readonly double m_MaxLimit;

        public TimeChecker()
        {
            // This span totals 2147483648 ms, one more than the 2147483647 maximum built below, so
            // a negative duration may reach one millisecond further.
            TimeSpan tsConvmin = new TimeSpan(24,20,31,23,648);
            m_MinLimit = tsConvmin.TotalMilliseconds;

            TimeSpan tsConvmax = new TimeSpan(24, 20, 31, 23, 647);
            m_MaxLimit = tsConvmax.TotalMilliseconds;
        }

        public ErrorCodes ValidateType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            value = value.Replace("_", "");
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            string val;
            if (value.ToLower().StartsWith("time#"))
            {
                val = value.Substring(5, value.Length - 5);
            }
            else if (value.ToLower().StartsWith("t#"))
            {
                val = value.Substring(2, value.Length - 2);
            }
            else
            {
                return ErrorCodes.Invalid;
            }

            var de = new DataExtractor();
            var extractVal = de.GetTotalMilliSeconds(val);
            // The code treats -1 and -2 from the extractor as rejection results.
            if (extractVal == -1 ||
                extractVal == -2)
            {
                return ErrorCodes.Invalid;
            }

            // The minus sign may appear anywhere in the text. A magnitude of 2147483648 passes
            // with it and gives OutOfRange without it.
            if (value.Contains("-"))
            {
                extractVal = Math.Abs(extractVal);
                return extractVal > m_MinLimit
                        ? ErrorCodes.OutOfRange
                        : ErrorCodes.NoError;
            }

            return extractVal > m_MaxLimit
                        ? ErrorCodes.OutOfRange
                        : ErrorCodes.NoError;
        }

        public bool CompareValues(string value1, string value2)
        {
            return false;
        }
    }
}
