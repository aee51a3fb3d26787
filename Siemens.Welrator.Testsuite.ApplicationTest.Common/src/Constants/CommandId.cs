namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the CommandId.
    /// </summary>
    internal class CommandId
    {
        /// <summary>
        /// Defines the CreateTestcase.
        /// </summary>
        internal const string CreateTestcase = "Testsuite.ApplicationTest.CreateTestcase";

        /// <summary>
        /// Defines the LoadTestcase.
        /// </summary>
        internal const string LoadTestcase = "Testsuite.ApplicationTest.LoadTestcase";

        /// <summary>
        /// Defines the TestcaseUniqueName.
        /// </summary>
        public const string TestcaseUniqueName = "Testsuite.TestcaseName.UniqueCheck";

        /// <summary>
        /// Defines the ScopeSelector.
        /// </summary>
        internal const string ScopeSelector = "Testsuite.AppliationTest.ScopeSelector";

        /// <summary>
        /// Defines the SaveScope.
        /// </summary>
        internal const string SaveScope = "Testsuite.AppliationTest.SaveScopeSelector";

        /// <summary>
        /// Defines the UpdateTestcase.
        /// </summary>
        internal const string UpdateTestcase = "Testsuite.ApplicationTest.UpdateTestcase";

        /// <summary>
        /// Defines the ExecuteTestcase.
        /// </summary>
        internal const string ExecuteTestcase = "Testsuite.ApplicationTest.ExecuteTestcase";

        /// <summary>
        /// Defines the UIPasteWithOptions.
        /// </summary>
        internal const string UIPasteWithOptions = "Testsuite.ApplicationTest.PasteWithOptions";

        /// <summary>
        /// Defines the UpdateTestcaseFromCopiedObject.
        /// </summary>
        public const string UpdateTestcaseFromCopiedObject = "TestSuite.ApplicationTest.UpdateTestcaseFromCopiedObject";

        /// <summary>
        /// Its value writes TestCase with a capital C, unlike the other testcase ids, so copy it
        /// exactly.
        /// </summary>
        public const string ImportTestcase = "Testsuite.ApplicationTest.ImportTestCase";

        /// <summary>
        /// Export command id; the import and export ids are public, unlike most ids here.
        /// </summary>
        public const string ExportTestcase = "Testsuite.ApplicationTest.ExportTestcase";

        /// <summary>
        /// Paired with UnCommentTestcase; the two ids differ only in the Un at the start of the
        /// last segment.
        /// </summary>
        public const string CommentTestcase = "Testsuite.ApplicationTest.CommentTestcase";

        public const string UnCommentTestcase = "Testsuite.ApplicationTest.UnCommentTestcase";

        /// <summary>
        /// Uses the Testsuite.ApplicationTest prefix, not the one ScopeSelector and SaveScope use,
        /// so the scope ids share no single prefix.
        /// </summary>
        public const string RefreshScope = "Testsuite.ApplicationTest.RefreshScope";
    }
}
