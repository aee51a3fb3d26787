namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the ViewId.
    /// </summary>
    internal class ViewId
    {
        /// <summary>
        /// Defines the TestcaseEditorView.
        /// </summary>
        internal const string TestcaseEditorView = "View.TestcaseEditorView";
    }
}
