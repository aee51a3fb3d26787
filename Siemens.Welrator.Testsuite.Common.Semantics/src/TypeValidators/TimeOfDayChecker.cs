using System;
using System.Globalization;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// This class inlude validation of the Tod type value.
    /// </summary>
    public class TimeOfDayChecker : ITypeChecker
    {
        /// <summary>
        /// minimum limit of TOD in milliseconds
        /// </summary>
        private readonly double m_MinTOD;

        /// <summary>
        /// maximum limit of TOD in milliseconds
        /// </summary>
        private readonly double m_MaxTOD;

        /// <summary>
        /// object of DataExtractor which is used to get milliseconds and convert it in ticks
        /// </summary>
        private readonly DataExtractor m_DataExtractor;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeOfDayChecker" /> class.
        /// calculate the minmum and maximum limit of the TOD in ticks
        /// </summary>
        public TimeOfDayChecker()
        {
            // The extractor is assigned before ValidateType can be called and is used to split off
            // the milliseconds.
            m_DataExtractor = new DataExtractor();
            var MinLimit = "00:00:00.000";
            TimeSpan minLimit = TimeSpan.Parse(MinLimit);
            // The lower limit is 0 ms, midnight.
            m_MinTOD = minLimit.TotalMilliseconds;

            var MaxLimit = "23:59:59";
            var maxLimit = TimeSpan.Parse(MaxLimit);
            // 23:59:59 is 86,399,000 ms. Adding 999 gives 86,399,999 ms, the last millisecond of
            // the day.
            m_MaxTOD = maxLimit.TotalMilliseconds + 999;
        }

        /// <summary>
        /// This is not required for intervaltypes. Hence kept it as a dummy.
        /// </summary>
        /// <param name="value1">First value to be checked</param>
        /// <param name="value2">second value to be checked</param>
        /// <returns>returns equal always.</returns>
        public bool CompareValues(string value1, string value2)
        {
            return false;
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

            // Empty strings are not valid.
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            // TOD# and TIME_OF_DAY# do not overlap, so only one branch can match.
            string todValue;
            //Check whether conventional notation is getting used or not
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("tod#"))
            {
                //Skip the prefix 'tod#' to separate the actual value and removed the prefix coming from user input
                var PrefixLength = "tod#".Length;
                todValue = value.Substring(PrefixLength, value.Length - PrefixLength);
                // The method returns here, so the second prefix test never sees a TOD# value.
                return ValidateRangeOfTimeOfDay(todValue);
            }

            //Verify whether 'TIME_OF_DAY' prefix is getting used
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("time_of_day#"))
            {
                var PrefixLength = "time_of_day#".Length;
                todValue = value.Substring(PrefixLength, value.Length - PrefixLength);
                return ValidateRangeOfTimeOfDay(todValue);
            }
            // Reached only when neither prefix matches.
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }

        /// <summary>
        /// Validate the given value to Tod in ticks(milliseconds).
        /// If it is between minimum and maximum limit in terms of ticks then return true else false.
        /// </summary>
        /// <param name="todValue">the value to be checked</param>
        /// <returns>ErrorCodes</returns>
        private ErrorCodes ValidateRangeOfTimeOfDay(string todValue)
        {
            // The split happens before the syntax check. The parts are read below as strings:
            // index 0 holds the time text and index 1 the milliseconds.
            var timeAndMilliSecond = m_DataExtractor.GetMillisecondPart(todValue);
            // Verify whether value start with date format (hour-min-sec-millisec) or not
            DateTime tempDate;
            // Whole-text parsing guards the DateTime.Parse and double.Parse calls below. Any date
            // part the parser fills in is ignored, because only TimeOfDay is used.
            if (DateTime.TryParse(todValue, out tempDate))
            {
                DateTime dateTimeValue = DateTime.Parse((string)timeAndMilliSecond[0]);
                // For example, the parts "12:00:00" and "250" give 43,200,000 + 250 = 43,200,250
                // ms.
                double userProvidedValue = dateTimeValue.TimeOfDay.TotalMilliseconds + double.Parse((string)timeAndMilliSecond[1]);
                // Both limits are inclusive.
                if (m_MinTOD <= userProvidedValue && userProvidedValue <= m_MaxTOD)
                {
                    return ErrorCodes.SEMANTIC_SUCCESS;
                }
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
            }
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }
    }
}
