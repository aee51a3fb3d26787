/*
 * Validates a signed short integer through SemanticHelper.ValidateValue with the limits -128 and
 * 127. It calls the two-limit form, while the other integer checkers pass three limits. Two values
 * are compared through CompareIntBasedValues.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class SignedIntChecker : ITypeChecker
    {
        private const long MinLimit = -128;
        private const long MaxLimit = 127;

        public ErrorCodes ValidateType(string value)
        {
            var helper = new SemanticHelper();
            return helper.ValidateValue(value, MinLimit, MaxLimit);
        }

        public bool CompareValues(string value1, string value2)
        {
            var helper = new SemanticHelper();
            return helper.CompareIntBasedValues(value1, value2);
        }
    }
}
