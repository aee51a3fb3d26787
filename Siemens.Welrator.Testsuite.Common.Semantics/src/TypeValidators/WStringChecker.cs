using System;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using System.Globalization;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// Represents WString checker
    /// </summary>
    class WStringChecker : ITypeChecker
    {
        /// <inheritdoc />
        public bool CompareValues(string value1, string value2)
        {
            // CompareValues has no meaning for WSTRING and always reports the values as different.
            return false;
        }

        /// <inheritdoc />
        public ErrorCodes ValidateType(string value)
        {
            // Empty strings are not valid.
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            string wStringValue;
            //Check whether the data type begins with wstring
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("wstring#"))
            {
                // Only the WSTRING# form is accepted. Bare quoted text falls through to
                // SEMANTIC_UNKNOWN_ERROR.
                wStringValue = value.Substring("wstring#".Length, value.Length - "wstring#".Length);
            }
            else
            {
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }


            //Check whether the dataType value begins with ' quote and ends with ' quote
            if (wStringValue.Length >= 2 && wStringValue.StartsWith("'") && value.EndsWith("'"))
            {
                //ignore ' quote from startIndex = 1 and last index = Length-2 to check the length of the value
                wStringValue = wStringValue.Substring(1, wStringValue.Length - 2);

                //accept empty wstring as a valid
                if (string.IsNullOrEmpty(wStringValue) || string.IsNullOrWhiteSpace(wStringValue))
                {
                    // Whitespace-only content passes before the length check.
                    return ErrorCodes.SEMANTIC_SUCCESS;
                } //Length of the string value will be 16382 max
                // The limit counts UTF-16 code units between the quotes, so a character outside
                // the Basic Multilingual Plane counts as 2.
                if (wStringValue.Length <= 16382)
                {
                    return ErrorCodes.SEMANTIC_SUCCESS;
                }
                // An overlong value returns PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT rather than
                // the string-length code used by the custom checkers.
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;

            }
            // Reached when the content is not enclosed in single quotes.
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;

        }
    }
}
