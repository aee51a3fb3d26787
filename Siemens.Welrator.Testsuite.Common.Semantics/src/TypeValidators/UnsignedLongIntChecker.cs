/*
 * Validates ULINT literals against 0 to 18446744073709551615, the full unsigned 64-bit range, and
 * compares values as integers, delegating both to a new SemanticHelper. The limits are ulong
 * because that maximum exceeds what a long can hold.
 */
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class UnsignedLongIntChecker : ITypeChecker
    {
        private const ulong MinLimit = 0;
        private const ulong MaxLimit = 18446744073709551615;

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
