/*
 * Validates a double-integer literal by passing the text to SemanticHelper.ValidateValue with 0
 * and the limits -2147483648 and 2147483647, the bounds of a 32-bit int. Comparison of two values
 * is delegated to CompareIntBasedValues.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class DoubleIntChecker : ITypeChecker
    {
        private const int MinLimit = -2147483648;
        private const int MaxLimit = 2147483647;

        public ErrorCodes ValidateType(string value)
        {
            var helper = new SemanticHelper();
            return helper.ValidateValue(value, 0, MinLimit, MaxLimit);
        }

        public bool CompareValues(string value1, string value2)
        {
            var helper = new SemanticHelper();
            return helper.CompareIntBasedValues(value1, value2);
        }
    }
}
