using System;
using System.Globalization;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// This class is used to check the DateandTime type
    /// </summary>
    public class DateAndTimeChecker : ITypeChecker
    {
        /// <summary>
        /// minimum limit of DateandTime in milliseconds
        /// </summary>
        private readonly double m_MinDateAndTime;

        /// <summary>
        /// maximum limit of DateandTime in milliseconds
        /// </summary>
        private readonly double m_MaxDateAndTime;

        /// <summary>
        /// object of DataExtractor which is used to get milliseconds and convert it in nanoseconds
        /// </summary>
        private readonly DataExtractor m_DataExtractor;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateAndTimeChecker" /> class.
        /// calculate the minmum and maximum limit of the DateandTime in nanoseconds
        /// </summary>
        public DateAndTimeChecker()
        {
            // The extractor must exist before the limit conversions below, which use it.
            m_DataExtractor = new DataExtractor();
            var MinLimit = "1990-01-01 00:00:00";
            // DateTime.Parse reads the limit text with the current culture.
            var minLimit = DateTime.Parse(MinLimit);
            // The lower limit adds 0 extra milliseconds, so it is exactly midnight of the first
            // day.
            m_MinDateAndTime = m_DataExtractor.ConvertDateTimeInMilliseconds(minLimit, 0);
            var MaxLimit = "2089-12-31 23:59:59";
            var maxLimit = DateTime.Parse(MaxLimit);
            // Adding 999 ms makes the last millisecond of the final second part of the range, so
            // 23:59:59.999 is accepted.
            m_MaxDateAndTime = m_DataExtractor.ConvertDateTimeInMilliseconds(maxLimit, 999);
        }

        /// <summary>
        /// Validate Type value.
        /// </summary>
        /// <param name="value">Type Value</param>
        /// <returns>ErrorCodes after Comparison.</returns>
        public ErrorCodes ValidateType(string value)
        {
            // Empty strings are not valid.
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            string dateTimevalue;
            //Check whether conventional notation is getting used or not
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("dt#"))
            {
                //Skip the prefix 'dt#' to separate the actual value and remove the prefix coming from user input
                var PrefixLength = "dt#".Length;
                dateTimevalue = value.Substring(PrefixLength, value.Length - PrefixLength);
                // The method returns here, so a DT# value is never tested against the
                // DATE_AND_TIME# prefix.
                return ValidateRangeOfDateAndTime(dateTimevalue);
            }

            //Verify whether 'date_and_time' prefix is getting used
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("date_and_time#"))
            {
                var PrefixLength = "date_and_time#".Length;
                dateTimevalue = value.Substring(PrefixLength, value.Length - PrefixLength);
                // Both prefixes lead to the same range check. Only the prefix length differs.
                return ValidateRangeOfDateAndTime(dateTimevalue);
            }
            // Reached only when neither prefix matches.
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }
        /// <summary>
        /// This is not required for DateandTime type. Hence kept it as a dummy.
        /// </summary>
        /// <param name="value1">First value to be checked</param>
        /// <param name="value2">second value to be checked</param>
        /// <returns>returns equal always.</returns>
        public bool CompareValues(string value1, string value2)
        {
            return false;
        }

        /// <summary>
        /// Validate the given value to DateandTime in ticks(milliseconds).
        /// If it is between minimum and maximum limit in terms of ticks then return true else false.
        /// </summary>
        /// <param name="dateTimeValue">the value to be checked</param>
        /// <returns>ErrorCodes</returns>
        private ErrorCodes ValidateRangeOfDateAndTime(string dateTimeValue)
        {
            // Hyphens become spaces before both the split and the parse, so
            // "1990-01-01-00:00:00.000" is handled as "1990 01 01 00:00:00.000".
            dateTimeValue = dateTimeValue.Replace('-', ' ');
            // The result is read below as two strings: index 0 holds the date-time text and index
            // 1 the milliseconds.
            var dateAndTime = m_DataExtractor.GetMillisecondPart(dateTimeValue);

            // Verify whether value start with date format (year-month-day-hour-min-sec) or not
            DateTime tempDate;
            // The whole text is parsed first. On failure the method returns SEMANTIC_UNKNOWN_ERROR
            // before DateTime.Parse and long.Parse can throw on the split parts.
            if (DateTime.TryParse(dateTimeValue, out tempDate))
            {
                DateTime dateTimePart = DateTime.Parse((string) dateAndTime[0]);
                // The millisecond text is added through the same conversion that produced the
                // limits, so the comparison uses the same scale.
                var value = m_DataExtractor.ConvertDateTimeInMilliseconds(dateTimePart, long.Parse((string) dateAndTime[1]));
                // Both limits are inclusive.
                if (m_MinDateAndTime <= value && value <= m_MaxDateAndTime)
                {
                    return ErrorCodes.SEMANTIC_SUCCESS;
                }
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
            }
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }
    }
}
