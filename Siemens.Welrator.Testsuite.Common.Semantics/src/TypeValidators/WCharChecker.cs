using System;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using System.Globalization;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// Represents WChar checker
    /// </summary>
    class WCharChecker : ITypeChecker
    {
        /// <inheritdoc />
        public bool CompareValues(string value1, string value2)
        {
            // CompareValues has no meaning for WCHAR and always reports the values as different.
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

            string wcharValue;
            //Check whether the data type begins with wchar
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("wchar#"))
            {
                // Only the WCHAR# form is accepted. The prefix is cut by length, so the case of
                // the character is kept.
                wcharValue = value.Substring("wchar#".Length, value.Length - "wchar#".Length);
            }
            else
            {
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }


            // The opening quote is checked on the text after the prefix and the closing quote on
            // the full value. Both strings share the same last character.
            if (wcharValue.Length >= 2 && CheckStartAndEndChar(value, wcharValue))
            {
                // The outer quotes are removed: "'a'" leaves "a" and "'$N'" leaves "$N".
                wcharValue = wcharValue.Substring(1, wcharValue.Length - 2);

                //done since empty values are not valid eg: ""
                if (string.IsNullOrEmpty(wcharValue) || wcharValue.Length > 2)
                {
                    // Content that is empty or longer than two characters can be neither a single
                    // character nor an escape.
                    return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
                }
                if (wcharValue.Length == 1)
                {
                    // One character is checked by its UTF-16 code unit value.
                    return ValidateValue(wcharValue);
                }
                if (wcharValue.Length == 2)
                {
                    // Two characters are accepted only as a $ escape.
                    return ValidateNonVisibleCharacter(wcharValue);
                }
            }
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }

        /// <summary>
        /// Method to Check StartAndEnd Char.
        /// </summary>
        /// <param name="value">Parameter value to be validated</param>
        /// <param name="wcharValue">Parameter value to be validated</param>
        /// <returns>Returns result: True or False</returns>
        private static bool CheckStartAndEndChar(string value, string wcharValue)
        {
            return wcharValue.StartsWith("\'") && value.EndsWith("\'");
        }

        /// <summary>
        /// Method to validate value.
        /// </summary>
        /// <param name="wcharValue"> represents wchar</param>
        /// <returns>return errorcodes</returns>
        private static ErrorCodes ValidateValue(string wcharValue)
        {
            // Char.Parse needs exactly one character, which the length check before the call
            // ensures.
            var data = Convert.ToInt32(Char.Parse(wcharValue));
            // Code units from 0 to 55295 inclusive pass. Anything above returns
            // PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT.
            if (data >= 0 && data <= 55295)
            {
                return ErrorCodes.SEMANTIC_SUCCESS;
            }
            return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;

        }

        /// <summary>
        /// Method to validate range for non-visible character.
        /// </summary>
        /// <param name="wcharValue"> Reprensents wchar value</param>
        /// <returns>return errorcodes</returns>
        private ErrorCodes ValidateNonVisibleCharacter(string wcharValue)
        {
            // The accepted escapes are $L, $N, $P, $R and $T in either case, plus $' and $$.
            if (wcharValue[0] == '$')
            {
                if (wcharValue[1] == 'L' || wcharValue[1] == 'l' || wcharValue[1] == 'N' || wcharValue[1] == 'n' ||
                    wcharValue[1] == 'P' || wcharValue[1] == 'p' || wcharValue[1] == 'R' ||
                    wcharValue[1] == 'r' || wcharValue[1] == 'T' || wcharValue[1] == 't'
                    || wcharValue[1] == '\'' || wcharValue[1] == '$')
                {
                    return ErrorCodes.SEMANTIC_SUCCESS;
                }
            }
            // Any other pair, including one that does not start with $, is rejected.
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }
    }
}
