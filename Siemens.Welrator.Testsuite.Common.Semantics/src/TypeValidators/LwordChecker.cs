/*
 * Validates a long-word literal. After the emptiness checks and underscore removal, the text 0 is
 * accepted at once. Binary and hex literals are checked by SemanticHelper against 0 to
 * 18446744073709551615. Any other text is parsed as a BigInteger and must lie between the long
 * minimum and the ulong maximum.
 */
using System.Numerics;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class LwordChecker : ITypeChecker
    {
        private const long SignedMinLimit = -9223372036854775808;
        private const ulong UnSignedMaxLimit = 18446744073709551615;
        private const int UnSignedMinLimit = 0;

        public ErrorCodes ValidateType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            value = value.Replace("_", "");
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            var helper = new SemanticHelper();
            // Only the exact text 0 takes this shortcut; 00 or -0 go on to the decimal parse.
            if (value.Equals("0"))
            {
                return ErrorCodes.NoError;
            }

            if (value.Contains("2#"))
            {
                return helper.ValidateBinaryValue(value, UnSignedMinLimit, UnSignedMaxLimit);
            }

            if (value.Contains("16#"))
            {
                return helper.ValidateHexadecimalValue(value, UnSignedMinLimit, UnSignedMaxLimit);
            }

            return ValidateIntegerValue(value);
        }

        public bool CompareValues(string value1, string value2)
        {
            return false;
        }

        private ErrorCodes ValidateIntegerValue(string value)
        {
            // BigInteger holds values beyond ulong, so 18446744073709551616 parses and gives
            // OutOfRange. -5 gives NoError, and non-numeric text gives Invalid.
            if (BigInteger.TryParse(value, out var intValue))
            {
                return intValue >= SignedMinLimit && intValue <= UnSignedMaxLimit
                        ? ErrorCodes.NoError
                        : ErrorCodes.OutOfRange;
            }

            return ErrorCodes.Invalid;
        }
    }
}
