using System;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using System.Globalization;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// Represents String checker
    /// </summary>
    class StringChecker : ITypeChecker
    {
        /// <inheritdoc />
        public bool CompareValues(string value1, string value2)
        {
            // CompareValues has no meaning for STRING and always reports the values as different.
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

            string data;
            //Check whether the data type begins with string
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("string#"))
            {
                // The prefix is removed by length from the original text, so the case of the
                // content is kept.
                data = value.Substring("string#".Length, value.Length - "string#".Length);
            }
            //Take whole value if STRING#... is not available
            else if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("'") && value.ToLower().EndsWith("'"))
            {
                // A bare quoted value is kept whole so that the quote check below strips the same
                // pair of quotes.
                data = value;
            }
            else
            {
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }

            //Check whether the dataType value begins with ' quote and ends with ' quote
            if (data.Length >= 2 && data.StartsWith("'") && value.EndsWith("'"))
            {
                //ignore ' quote from startIndex = 1 and last index = Length-2 to check the length of the value
                data = data.Substring(1, data.Length - 2);

                //accept '' as a valid
                if (string.IsNullOrEmpty(data) || string.IsNullOrWhiteSpace(data))
                {
                    // Whitespace-only content is accepted before the length limit is applied.
                    return ErrorCodes.SEMANTIC_SUCCESS;
                } //Length of the string value will be 254 max as mentioned in the user interface
                else if (data.Length > 254)
                {
                    // The 254 counts characters between the quotes. Unlike CustomStringChecker,
                    // this returns PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT.
                    return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
                }
                else
                {
                    return ErrorCodes.SEMANTIC_SUCCESS;
                }
            }
            else
            {
                // Reached when the content is not enclosed in single quotes.
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }
        }
    }
}
