/*
 * Validates a double-word literal through SemanticHelper.ValidateValue with an unsigned minimum of
 * 0, a signed minimum of -2147483647 and an unsigned maximum of 4294967295.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class DwordChecker : ITypeChecker
    {
        private const long SignedMinLimit = -2147483647;
        /// <summary>
        /// Declared long because 4294967295 does not fit in an int.
        /// </summary>
        private const long UnSignedMaxLimit = 4294967295;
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
