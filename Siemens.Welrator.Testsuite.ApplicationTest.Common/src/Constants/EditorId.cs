namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the EditorId.
    /// </summary>
    internal class EditorId
    {
        /// <summary>
        /// Defines the Root editor.
        /// </summary>
        internal const string Root = "Root";

        /// <summary>
        /// Defines the ScopeSelector.
        /// </summary>
        internal const string ScopeSelector = "ScopeSelector";
    }
}
