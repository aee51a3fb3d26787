using System;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    using System.Globalization;

    /// <summary>
    /// This class is used to check S5Time Type
    /// </summary>
    class S5TimeChecker : ITypeChecker
    {
        /// <summary>
        /// minimum limit of S5Time in milliseconds
        /// </summary>
        private readonly double m_MinLimit;

        /// <summary>
        /// Max limit of S5Time in milliseconds
        /// </summary>
        private readonly double m_MaxLimit;

        /// <summary>
        /// Initializes a new instance of the <see cref="S5TimeChecker" /> class.
        /// </summary>
        public S5TimeChecker()
        {
            TimeSpan minValue = new TimeSpan(0,0,0,0,0);
            // The lower limit is 0 ms, so a zero duration passes.
            m_MinLimit = minValue.TotalMilliseconds;

            TimeSpan maxValue = new TimeSpan(0, 2, 46, 30, 0);
            // 2 h 46 min 30 s is 9,990,000 ms, and that value is still accepted.
            m_MaxLimit = maxValue.TotalMilliseconds;
        }

        /// <summary>
        /// This is not required for s5time type. Hence kept it as a dummy.
        /// </summary>
        /// <param name="value1">First value to be checked</param>
        /// <param name="value2">second value to be checked</param>
        /// <returns>returns equal always.</returns>
        public bool CompareValues(string value1, string value2)
        {
            // CompareValues has no meaning for S5TIME and always reports the values as different.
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

            // Remove the underscore in the value if it is getting used. e.g. S5T#2h-4m-15s-0ms
            value = value.Replace("_", "");
            // Checked again because a value made only of underscores is empty once they are
            // removed.
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            string timeValue;
            //Check whether conventional notation is getting used or not
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("s5time#"))
            {
                // S5TIME# and S5T# do not overlap, so the order of these tests does not matter.
                timeValue = value.Substring("s5time#".Length, value.Length - "s5time#".Length);
            } //Verify whether 'S5T' prefix is getting used
            else if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("s5t#"))
            {
                timeValue = value.Substring("s5t#".Length, value.Length - "s5t#".Length);
            }
            else
            {
                // Any other prefix is rejected before the duration is read.
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }

            var dataExtractor = new DataExtractor();
            // The result is in milliseconds, the same unit as the limits. -1 and -2 signal that
            // the text could not be read.
            var userProvidedValue = dataExtractor.GetTotalMilliSeconds(timeValue);

            if (userProvidedValue == -1
                || userProvidedValue == -2)
            {
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }

            // Both limits are inclusive: 0 ms and 9,990,000 ms pass.
            if (userProvidedValue >= m_MinLimit && userProvidedValue <= m_MaxLimit)
            {
                return ErrorCodes.SEMANTIC_SUCCESS;
            }
            return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
        }
    }
}
