/*
 * Validates UDINT literals against 0 to 4294967295, the full unsigned 32-bit range, and compares
 * two values as integers. Both jobs are delegated to a new SemanticHelper per call, with the value
 * passed through unchanged.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class UdIntChecker : ITypeChecker
    {
        private const long MinLimit = 0;
        private const long MaxLimit = 4294967295;

        public ErrorCodes ValidateType(string value)
        {
            return new SemanticHelper().ValidateValue(value, MinLimit, MaxLimit);
        }

        public bool CompareValues(string value1, string value2)
        {
            return new SemanticHelper().CompareIntBasedValues(value1, value2);
        }
    }
}
