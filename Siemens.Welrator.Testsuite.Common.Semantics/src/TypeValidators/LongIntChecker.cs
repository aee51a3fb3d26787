/*
 * Validates a long-integer literal through SemanticHelper.ValidateValue with 0 and the limits of a
 * 64-bit long. Two values are compared through CompareIntBasedValues.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class LongIntChecker : ITypeChecker
    {
        /// <summary>
        /// These limits equal long.MinValue and long.MaxValue.
        /// </summary>
        private const long MinLimit = -9223372036854775808;
        private const long MaxLimit = 9223372036854775807;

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
