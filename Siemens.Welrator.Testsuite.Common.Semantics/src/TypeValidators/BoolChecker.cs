/*
 * Validates a boolean literal and returns an ErrorCodes result. Underscores are stripped, true or
 * false in any letter case is accepted, and other text is routed by radix marker: text with 2#
 * goes to the binary extractor and converter, text with 16# to the hex pair, and the rest is
 * parsed as a decimal integer. Each numeric route accepts only 0 and 1.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class BoolChecker : ITypeChecker
    {
        public ErrorCodes ValidateType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            // Underscores are removed before any test, so an input of only underscores, such as
            // ___, becomes empty and is caught by the second check.
            value = value.Replace("_", "");
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            if (value.ToLower().Equals("true") || value.ToLower().Equals("false"))
            {
                return ErrorCodes.NoError;
            }

            // The markers may appear anywhere in the text, and the true/false test runs first, so
            // a word literal never reaches the converters.
            if (value.Contains("2#"))
            {
                return ValidateBinaryValue(value);
            }

            if (value.Contains("16#"))
            {
                return ValidateHexadecimalValue(value);
            }

            return ValidateIntegerValue(value);
        }

        public bool CompareValues(string value1, string value2)
        {
            return false;
        }

        private ErrorCodes ValidateBinaryValue(string value)
        {
            var de = new DataExtractor();
            var vc = new ValueConvertor();
            var extractedVal = de.ExtractValueFromBinaryInput(value);
            var convertedVal = vc.BinaryToLong(extractedVal);
            // The code treats -1 and -2 from the converter as rejection results and checks them
            // before the 0/1 test.
            if (convertedVal == -1 || convertedVal == -2)
            {
                return ErrorCodes.Invalid;
            }

            return convertedVal != 1 && convertedVal != 0
                ? ErrorCodes.Invalid
                : ErrorCodes.NoError;
        }

        private ErrorCodes ValidateHexadecimalValue(string value)
        {
            var vc = new ValueConvertor();
            var de = new DataExtractor();
            var extractedVal = de.ExtractValueFromHexInput(value);
            var convertedVal = vc.HexToDecimal(extractedVal);
            if (convertedVal == -1 || convertedVal == -2)
            {
                return ErrorCodes.Invalid;
            }

            return convertedVal != 1 && convertedVal != 0
                ? ErrorCodes.Invalid
                : ErrorCodes.NoError;
        }

        private ErrorCodes ValidateIntegerValue(string value)
        {
            // BigInteger parsing allows a leading sign, so -0 and +1 pass, while 2 or 1.0 give
            // Invalid.
            if (System.Numerics.BigInteger.TryParse(value, out var intValue))
            {
                if (intValue != 1 && intValue != 0)
                {
                    return ErrorCodes.Invalid;
                }

                return ErrorCodes.NoError;
            }

            return ErrorCodes.Invalid;
        }
    }
}
