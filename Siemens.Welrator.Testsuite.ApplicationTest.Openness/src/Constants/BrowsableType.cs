namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Constants
{
    /// <summary>
    /// The browsable type for application test openness.
    /// </summary>
    internal static class BrowsableType
    {
        /// <summary>
        /// The testcase executor type
        /// </summary>
        internal const string TestcaseExecutor = "Openness.ApplicationTest.TestcaseExecutor";
    }
}
