namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Execution constants.
    /// </summary>
    internal static class ExecutionConstants
    {
        /// <summary>
        /// Operation type
        /// </summary>
        internal const string OperationType = "OperationType";

        /// <summary>
        /// Create testcase
        /// </summary>
        internal const string CreateTestcase = "CreateTestcase";

        /// <summary>
        /// Import testcase
        /// </summary>
        internal const string ImportTestcase = "ImportTestcase";
    }
}
