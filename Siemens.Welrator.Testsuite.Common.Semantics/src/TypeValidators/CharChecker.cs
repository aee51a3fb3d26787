/*
 * Validates a character literal. Quoted text must hold one character from space to 127, or one of
 * the two-character forms $$ and $'. Unquoted text must be an integer code in the same range.
 */
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class CharChecker : ITypeChecker
    {
        public ErrorCodes ValidateType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            if (value.Contains("'"))
            {
                if (value.Length < 2)
                {
                    return ErrorCodes.Invalid;
                }

                // The first and last characters are dropped whatever they are, so 'A' leaves A,
                // while '' leaves an empty string that char.TryParse rejects, which ends as
                // Invalid.
                value = value.Substring(1, value.Length - 2);
                if (value.Length > 2)
                {
                    return ErrorCodes.Invalid;
                }

                if (value.Length == 2)
                {
                    if (value == "$$" || value == "$'")
                    {
                        return ErrorCodes.NoError;
                    }

                    return ErrorCodes.Invalid;
                }

                if (char.TryParse(value, out var charValue))
                {
                    return charValue >= ' ' && charValue <= 127
                            ? ErrorCodes.NoError
                            : ErrorCodes.OutOfRange;
                }
            }
            else
            {
                // An unquoted 65 is accepted, 10 gives OutOfRange because it lies below the space
                // code 32, and non-numeric text gives Invalid.
                if (int.TryParse(value, out var intValue))
                {
                    return intValue >= ' ' && intValue <= 127
                            ? ErrorCodes.NoError
                            : ErrorCodes.OutOfRange;
                }
            }

            return ErrorCodes.Invalid;
        }

        public bool CompareValues(string value1, string value2)
        {
            return false;
        }
    }
}
