namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the DlcServiceId.
    /// </summary>
    internal class DlcServiceId
    {
        /// <summary>
        /// Defines the LicenseChecker.
        /// </summary>
        public const string LicenseCheckerDlc = "Testsuite.LicenseChecker";

        /// <summary>
        /// Defines the TestcaseBrowsingExtension.
        /// </summary>
        internal const string TestcaseBrowsingExtension = "TestcaseBrowsingExtension";

        /// <summary>
        /// Defines the TestcaseClipboardResolver.
        /// </summary>
        internal const string TestcaseClipboardResolver = "TestcaseBrowsableCommonObjectIdResolver";

        /// <summary>
        /// Defines the TestcaseEditor.
        /// </summary>
        internal const string TestcaseEditor = "UI.ApplicationTest.OpenTestcaseEditor";

        /// <summary>
        /// Defines the SyntaxFeedbackService.
        /// </summary>
        internal const string SyntaxFeedbackService = "Testsuite.ApplicationTest.SyntaxService";

        /// <summary>
        /// Defines the TestcaseClipboard.
        /// </summary>
        internal const string TestcaseClipboard = "Testsuite.ApplicationTest.Clipboard";

        /// <summary>
        /// Defines the CoreOperationManager.
        /// </summary>
        public const string CoreOperationManager = "Common.CoreObject.Operation";

        /// <summary>
        /// Defines the LogicResolver Support.
        /// </summary>
        public const string LogicResolverSupport = "Testsuite.ApplicationTest.LogicResolverSupport";

        /// <summary>
        /// Defines UI Dispatcher thread.
        /// </summary>
        public const string UiDispatcher = "UI.ApplicationTest.CommandDispatcher";
    }
}
