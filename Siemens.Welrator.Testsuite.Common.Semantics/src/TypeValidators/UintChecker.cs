/*
 * Validates UINT literals against 0 to 65535 after removing digit-group underscores, and compares
 * values as integers through SemanticHelper.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class UintChecker : ITypeChecker
    {
        private const long MinLimit = 0;
        private const long MaxLimit = 65535;

        public ErrorCodes ValidateType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.ERR0022_UnableToTypeConvert;
            }

            // Underscores act as digit separators, so "65_535" becomes "65535". An input made only
            // of underscores, such as "__", becomes empty and is rejected by the second check.
            value = value.Replace("_", "");
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.ERR0022_UnableToTypeConvert;
            }

            return new SemanticHelper().ValidateValue(value, MinLimit, MaxLimit);
        }

        public bool CompareValues(string value1, string value2)
        {
            return new SemanticHelper().CompareIntBasedValues(value1, value2);
        }
    }
}
