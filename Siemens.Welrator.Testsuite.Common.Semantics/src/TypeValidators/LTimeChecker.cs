using System;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    using System.Globalization;

    /// <summary>
    /// This class is used to check LTime Type
    /// </summary>
    public class LTimeChecker : ITypeChecker
    {
        /// <summary>
        /// minimum limit of LTime in nanoseconds
        /// </summary>
        private readonly ulong m_MinLimitInNanosec;

        /// <summary>
        /// Max limit of LTime in nanoseconds
        /// </summary>
        private readonly ulong m_MaxLimitInNanosec;

        /// <summary>
        /// Initializes a new instance of the <see cref="LTimeChecker" /> class.
        /// </summary>
        public LTimeChecker()
        {
            //Setting the interpretation of the integer digits to add 775808 in decimal digits
            TimeSpan minValue = new TimeSpan(106751, 23, 47, 16, 854);
            // TimeSpan(106751, 23, 47, 16, 854) is 9,223,372,036,854 ms, which makes this
            // 9,223,372,036,854,775,808 ns. The cast to ulong happens before the multiplication,
            // and this product fits.
            m_MinLimitInNanosec = (ulong)minValue.TotalMilliseconds * 1000000  + 775808;
            TimeSpan maxValue = new TimeSpan(106751, 23, 47, 16, 854);
            // The same span plus 775807 gives 9,223,372,036,854,775,807 ns, which is
            // long.MaxValue. The negative side is therefore one nanosecond larger.
            m_MaxLimitInNanosec = (ulong)maxValue.TotalMilliseconds * 1000000  + 775807;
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

            // Remove the underscore in the value if it is getting used. e.g. ltime#-106751d_23h_47m_16s_854ms_775us_807ns
            value = value.Replace("_", "");
            // Checked again because a value made only of underscores is empty once they are
            // removed.
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            string timeValue;
            //Check whether conventional notation is getting used or not
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("ltime#"))
            {
                // LTIME# and LT# do not overlap, so the order of these two checks does not matter.
                timeValue = value.Substring("ltime#".Length, value.Length - "ltime#".Length);
            } //Verify whether 'lt' prefix is getting used
            else if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("lt#"))
            {
                timeValue = value.Substring("lt#".Length, value.Length - "lt#".Length);
            }
            else
            {
                // Any other prefix is rejected before any number is read.
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }
            return ValidateRangeOfLTime(timeValue);
        }

        /// <summary>
        /// Validate the given value to LTime in nanoseconds.
        /// If it is between minimum and maximum limit in terms of nanoseconds then return true else false.
        /// </summary>
        /// <param name="timeValue">The value to be checked</param>
        /// <returns>ErrorCodes after Comparison.</returns>
        private ErrorCodes ValidateRangeOfLTime(string timeValue)
        {
            var dataExtractor = new DataExtractor();
            // -1 and -2 are the extractor's failure results and are handled before the range
            // check.
            var userProvidedValue = dataExtractor.GetTotalNanoSeconds(timeValue);

            if (userProvidedValue == -1
                || userProvidedValue == -2)
            {
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }

            // The value passes unless one of the limit checks below rejects it.
            var isWithinLimits = true;
            // The sign is taken from the text. A negative value is compared with
            // m_MinLimitInNanosec, which holds the size of the negative limit.
            if (timeValue.StartsWith("-"))
            {
                isWithinLimits = userProvidedValue <= m_MinLimitInNanosec;
            }
            else
            {
                // The positive limit is inclusive: exactly 9,223,372,036,854,775,807 ns passes.
                if (userProvidedValue > m_MaxLimitInNanosec)
                {
                    isWithinLimits = false;
                }
            }

            if (isWithinLimits)
            {
                return ErrorCodes.SEMANTIC_SUCCESS;
            }
            else
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
            }
        }

        /// <summary>
        /// This is not required for LTime type. Hence kept it as a dummy.
        /// </summary>
        /// <param name="value1">First value to be checked</param>
        /// <param name="value2">second value to be checked</param>
        /// <returns>returns equal always.</returns>
        public bool CompareValues(string value1, string value2)
        {
            return false;
        }
    }
}
