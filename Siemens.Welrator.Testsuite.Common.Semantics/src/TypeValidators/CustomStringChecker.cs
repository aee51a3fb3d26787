namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    using Resources.Constants;
    using System;
    using System.Globalization;
    using Interfaces;

    /// <summary>
    /// Represents custom string checker
    /// </summary>
    class CustomStringChecker : ICustomTypeChecker
    {
        /// <inheritdoc />
        public ErrorCodes ValidateType(string value, int maxlength)
        {
            // The result starts as success and each later branch overwrites it. The quote check
            // below runs only while it still holds success.
            ErrorCodes result = ErrorCodes.SEMANTIC_SUCCESS;

            if(string.IsNullOrWhiteSpace(value))
            {
                result = ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }
            else
            {
                // data stays null only on the error branch, and that branch skips the quote check,
                // so data is never used while null.
                string data = null;
                //Check whether the custom type data begins with string#
                if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("string#"))
                {
                    // The prefix is matched on a lower-cased copy but cut from the original text
                    // by length, so "STRING#'ab'" leaves "'ab'".
                    data = value.Substring("string#".Length, value.Length - "string#".Length);
                }
                //Take whole value if STRING#... is not available
                else if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("'") && value.ToLower().EndsWith("'"))
                {
                    // A bare quoted value is kept whole so that the quote check below removes the
                    // same pair of quotes as for the prefixed form.
                    data = value;
                }
                else
                {
                    result = ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
                }
                if (result == ErrorCodes.SEMANTIC_SUCCESS)
                {
                    //Check whether the data value begins with ' quote and ends with ' quote
                    if (data.Length >= 2 && data.StartsWith("'") && value.EndsWith("'"))
                    {
                        //ignore ' quote from startIndex = 1 and last index = Length-2 to check the length of the value
                        data = data.Substring(1, data.Length - 2);

                        //accept '' as a valid
                        if (string.IsNullOrEmpty(data) || string.IsNullOrWhiteSpace(data))
                        {
                            // Content made only of whitespace counts as empty and passes before
                            // maxlength is consulted.
                            result = ErrorCodes.SEMANTIC_SUCCESS;
                        } //if user has specififed the length of Custom String, then check with this value
                        else if (data.Length > maxlength)
                        {
                            // The length is counted without the surrounding quotes: "'abc'" has
                            // length 3 and passes when maxlength is 3.
                            result = ErrorCodes.PIN_CONNECTION_CONST_STRING_LENGTH_EXCEEDS;
                        }
                        else
                        {
                            result = ErrorCodes.SEMANTIC_SUCCESS;
                        }
                    }
                    else
                    {
                        result = ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
                    }
                }
            }
            return result;
        }
    }
}
