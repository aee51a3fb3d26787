/*
 * Validates an integer literal through SemanticHelper.ValidateValue with 0 and the limits -32768
 * and 32767, the bounds of a 16-bit short. Two values are compared through CompareIntBasedValues.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class IntegerChecker : ITypeChecker
    {
        private const int MinLimit = -32768;
        private const int MaxLimit = 32767;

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
