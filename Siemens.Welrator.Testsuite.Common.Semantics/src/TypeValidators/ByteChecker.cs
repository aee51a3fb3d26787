/*
 * Validates a byte literal by passing the text to SemanticHelper.ValidateValue with three limits:
 * an unsigned minimum of 0, a signed minimum of -128 and an unsigned maximum of 255.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class ByteChecker : ITypeChecker
    {
        private const int SignedMinLimit = -128;
        private const int UnSignedMaxLimit = 255;
        private const int UnSignedMinLimit = 0;

        public ErrorCodes ValidateType(string value)
        {
            var helper = new SemanticHelper();
            return helper.ValidateValue(value, UnSignedMinLimit, SignedMinLimit, UnSignedMaxLimit);
        }

        public bool CompareValues(string value1, string value2)
        {
            return false;
        }
    }
}
