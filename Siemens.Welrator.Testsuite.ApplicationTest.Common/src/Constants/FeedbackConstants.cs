namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Common constants for Feedback Message for ApplicationTest
    /// </summary>
    internal class FeedbackConstants
    {
        /// <summary>
        /// For PasteConflictDialog parameter
        /// </summary>
        public const string PasteConflictDialog = "PasteConflictDialog";

        /// <summary>
        /// For Import/Overwrite warning title
        /// </summary>
        public const string TestcasesImportWarningTitle = "Warning_Overwrite_TestcasesTitle";

        /// <summary>
        /// For Import/Overwrite warning message
        /// </summary>
        public const string TestcasesImportWarningDetail = "Warning_OverwriteTestcases";
    }
}
