namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Constants
{
    /// <summary>
    /// The relation name for application test openness.
    /// </summary>
    internal static class RelationName
    {
        /// <summary>
        /// The application test folder
        /// </summary>
        internal const string ApplicationTestFolder = "ApplicationTestFolder";

        /// <summary>
        /// The testcase composition
        /// </summary>
        internal const string TestcaseComposition = "TestcaseComposition";

        /// <summary>
        /// The application test parent
        /// </summary>
        internal const string ApplicationTestParent = "ApplicationTestParent";

        /// <summary>
        /// The testcase parent
        /// </summary>
        internal const string TestcaseParent = "TestcaseParent";

        /// <summary>
        /// The test executor relation
        /// </summary>
        internal const string TestcaseExecutor = "TestcaseExecutor";

        /// <summary>
        ///  The test executor parent relation
        /// </summary>
        internal const string TestcaseExecutorParent = "TestcaseExecutorParent";
    }
}
