using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency.Validation
{
    /// <summary>
    /// Contract for assert validators. ActualValue and ExpectedValues are exposed as objects, and
    /// CompareValue applies AssertType to them. ExpectedValues is an array so a validator can check
    /// several expected values.
    /// </summary>
    interface IAssertValidator
    {
        /// <summary>
        /// Holds the actual value
        /// </summary>
        object ActualValue { get; }

        /// <summary>
        /// Holds the expected value
        /// </summary>
        object[] ExpectedValues { get; }

        /// <summary>
        /// Calls CompareValue function which compares the actual and expected value.       
        /// </summary>
        /// <returns>
        /// True - comparison operator is able to compare the actual and expected value,
        /// False - comparison operator is not able to compare the actual and expected value.
        /// </returns>
        bool CompareValue();

        /// <summary>
        /// Assert type (probably expected comparison operator as in SingleExpectedOutputArgs.OperatorType) but may change to Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums.AssertTypes in the future.
        /// </summary>
        AssertTypes AssertType { get; }
    }
}
