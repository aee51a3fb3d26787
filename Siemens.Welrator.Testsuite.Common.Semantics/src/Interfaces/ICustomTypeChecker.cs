using Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Interfaces
{
    /// <summary>
    /// common interface for all custom type checkers
    /// </summary>
    public interface ICustomTypeChecker
    {
        /// <summary>
        /// Validate value with length
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maxlength"></param>
        /// <returns></returns>
        ErrorCodes ValidateType(string value, int maxlength);
    }
}
