using System;
using System.Globalization;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// This class is used to check LTOD Type
    /// </summary>
    public class LTimeOfDayChecker : ITypeChecker
    {
        /// <summary>
        /// minimum limit of LTOD in nanoseconds
        /// </summary>
        private readonly double m_minLtod;

        /// <summary>
        /// Max limit of LTOD in nanoseconds
        /// </summary>
        private readonly double m_maxLtod;

        /// <summary>
        /// The field initializer runs before the constructor, so the extractor is available
        /// wherever ValidateRangeOfLTOD is called.
        /// </summary>
        private DataExtractor dataExtractor = new DataExtractor();

        /// <summary>
        /// Initializes a new instance of the <see cref="LTimeOfDayChecker" /> class.
        /// </summary>
        public LTimeOfDayChecker()
        {
            //Setting the interpretation of the integer digits to multiply with 1 million (decimal digits)
            TimeSpan minValue = new TimeSpan(0, 0, 0, 0);
            // The lower limit is 0 ns, midnight.
            m_minLtod = (minValue.TotalMilliseconds * 1000000) + 0;

            TimeSpan maxValue = new TimeSpan(0, 23, 59, 59);
            // 23:59:59 is 86,399,000 ms, which is 86,399,000,000,000 ns. Adding 999,999,999 gives
            // 86,399,999,999,999 ns, the last nanosecond of the day. A double holds this value
            // exactly.
            m_maxLtod = (maxValue.TotalMilliseconds * 1000000) + 999999999;
        }

        /// <summary>
        /// This is not required for LTOD type. Hence kept it as a dummy.
        /// </summary>
        /// <param name="value1">First value to be checked</param>
        /// <param name="value2">second value to be checked</param>
        /// <returns>returns equal always.</returns>
        public bool CompareValues(string value1, string value2)
        {
            // CompareValues has no meaning for this type and always reports the values as
            // different.
            return false;
        }

        /// <summary>
        /// Validate type value.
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

            string todValue;
            //Check whether conventional notation is getting used or not
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("ltod#"))
            {
                var PrefixLength = "ltod#".Length;
                //Skip the prefix 'ltod#' to separate the actual value and removed the prefix coming from user input
                todValue = value.Substring(PrefixLength, value.Length - PrefixLength);
                // LTOD# is tested first, but it and LTIME_OF_DAY# cannot both match the same text.
                return ValidateRangeOfLTOD(todValue);
            }

            //Verify whether 'LTIME_OF_DAY' prefix is getting used
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("ltime_of_day#"))
            {
                var PrefixLength = "ltime_of_day#".Length;
                todValue = value.Substring(PrefixLength, value.Length - PrefixLength);
                return ValidateRangeOfLTOD(todValue);
            }
            // Reached only when neither prefix matches.
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }

        /// <summary>
        /// Validate the given value to LTOD in nanoseconds.
        /// If it is between minimum and maximum limit in terms of nanoseconds then return true else false.
        /// </summary>
        /// <param name="value">The value to be checked</param>
        /// <returns>ErrorCodes.</returns>
        private ErrorCodes ValidateRangeOfLTOD(string value)
        {
            // Check to verify whether value start with date format (hour-min-sec-nanosec) or not
            DateTime temp;
            // Underscores are removed only for this syntax check. The extractor below receives the
            // text unchanged.
            if (DateTime.TryParse(value.Replace("_", ""), out temp))
            {

                // Values up to one day in nanoseconds stay below 2^53, so a double keeps them
                // exact for the comparison.
                double userProvidedValue = dataExtractor.GetTotalNanoSecondsForLtod(value);

                // If the user provided value is in the interpretted range then return true else false
                if (m_minLtod <= userProvidedValue && userProvidedValue <= m_maxLtod)
                {
                    return ErrorCodes.SEMANTIC_SUCCESS;
                }
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
            }
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }
    }
}
