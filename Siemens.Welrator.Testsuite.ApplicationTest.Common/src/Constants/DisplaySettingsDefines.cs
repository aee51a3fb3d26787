namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the DisplaySettingsDefines.
    /// </summary>
    internal class DisplaySettingsDefines
    {
        /// <summary>
        /// Defines the AutoCompletion settings name.
        /// </summary>
        internal const string AutoCompletionDialog = "AutoCompletionDialog";
    }
}
