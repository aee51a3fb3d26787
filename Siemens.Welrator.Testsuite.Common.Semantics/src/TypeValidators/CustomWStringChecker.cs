namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    using Resources.Constants;
    using System;
    using System.Globalization;
    using Interfaces;

    /// <summary>
    /// Represents CustomWString checker
    /// </summary>
    class CustomWStringChecker : ICustomTypeChecker
    {
        /// <inheritdoc />
        public ErrorCodes ValidateType(string value, int maxlength)
        {
            ErrorCodes result = ErrorCodes.SEMANTIC_SUCCESS;

            if (string.IsNullOrWhiteSpace(value))
            {
                result = ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }
            else
            {
                // This stays null only when the prefix is missing, and then the quote check below
                // is skipped.
                string wStringValue = null;
                //Check whether the custom type data begins with wstring
                if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("wstring#"))
                {
                    // Only the WSTRING# form is accepted here. A bare quoted value gets
                    // SEMANTIC_UNKNOWN_ERROR, unlike in the string checker.
                    wStringValue = value.Substring("wstring#".Length, value.Length - "wstring#".Length);
                }
                else
                {
                    // Setting a non-success result here is what stops the quote check from running
                    // on a null value.
                    result = ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
                }
                if (result == ErrorCodes.SEMANTIC_SUCCESS)
                {
                    //Check whether the data value begins with ' quote and ends with ' quote
                    if (wStringValue.Length >= 2 && wStringValue.StartsWith("'") && value.EndsWith("'"))
                    {
                        //ignore ' quote from startIndex = 1 and last index = Length-2 to check the length of the value
                        wStringValue = wStringValue.Substring(1, wStringValue.Length - 2);

                        //accept '' as a valid
                        if (string.IsNullOrEmpty(wStringValue) || string.IsNullOrWhiteSpace(wStringValue))
                        {
                            // Whitespace-only content passes without being checked against
                            // maxlength.
                            result = ErrorCodes.SEMANTIC_SUCCESS;
                        }
                        else if (wStringValue.Length > maxlength)
                        {
                            // Length excludes the quotes: "WSTRING#'abcd'" measures 4.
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
