using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// This class include validation of the unsignedint type value.
    /// </summary>
    public class UnsignedIntChecker : ITypeChecker
    {
        /// <summary>
        /// Minimum limit of the unsigned int
        /// </summary>
        private const long MinLimit = 0;

        /// <summary>
        /// Maximum limit of the unsigned int
        /// </summary>
        private const long MaxLimit = 255;

        /// <summary>
        /// Validate type.
        /// </summary>
        /// <param name="value">Value to be checked</param>
        /// <returns>ErrorCodes.</returns>
        public ErrorCodes ValidateType(string value)
        {
            // The accepted range is 0 to 255 inclusive. Prefix and syntax handling, and the error
            // codes, come from SemanticHelper.
            return new SemanticHelper().ValidateValue(value, MinLimit, MaxLimit);
        }

        /// <summary>
        /// Comparison of values.
        /// </summary>
        /// <param name="value1">First value to be checked</param>
        /// <param name="value2">second value to be checked</param>
        /// <returns><em>true</em> if the two values are equal false if not.</returns>
        public bool CompareValues(string value1, string value2)
        {
           // Unlike most checkers here, this one performs a real comparison, delegated to the
           // helper.
           return new SemanticHelper().CompareIntBasedValues(value1, value2);
           
        }
    }
}
