using Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Interfaces
{
    /// <summary>
    /// common interface for all type checkers, will be used by validator where checks will be added in future
    /// Return Enum because all type checker (e.g. Ushort, short) contray to double shoud return ErrorCodes.success, 
    /// but Ushort.ValidateType(-100) should return invalid value error (0U is min value for ushort)
    /// </summary>
    public interface ITypeChecker
    {
        /// <summary>
        /// Checks only the literal text; unlike ICustomTypeChecker.ValidateType, no maximum length
        /// is passed here.
        /// </summary>
        ErrorCodes ValidateType(string value);

        /// <summary>
        /// Comparing two values
        /// </summary>
        /// <param name="value1">value1 to compare</param>
        /// <param name="value2">value2 to compare</param>
        /// <returns>bool value if both value equals.</returns>
        bool CompareValues(string value1, string value2);
    }
}
