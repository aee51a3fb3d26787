/*
 * Supplies localized text for the feedback window from an embedded string table. This covers
 * message cell text for each severity, pass and fail status, texts for runs with a condition, and
 * test case execution, precondition and scope messages. All lookups go through one
 * ResourceManager, created on first use, and the Culture set on this class. That Culture is
 * separate from the Culture properties of the other string table classes.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The string table FeedbackWindow.resx.
    /// </summary>
    internal class FeedbackWindow
    {
        /// <summary>
        /// Null until ResourceManager is first read; then it holds the single manager for this
        /// table.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        internal FeedbackWindow()
        {
        }

        internal static ResourceManager ResourceManager
        {
            // The base name is this class's full name, so if the embedded table does not match it,
            // GetString throws MissingManifestResourceException instead of returning text.
            get { return s_ResourceManager ?? (s_ResourceManager = new ResourceManager(typeof(FeedbackWindow).FullName, typeof(FeedbackWindow).Assembly)); }
        }

        /// <summary>
        /// Left null, lookups follow the current thread's UI culture; a value set here applies to
        /// every property below.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string ApplicationTest
        {
            // The key is written out separately from the property name, so renaming one without
            // the other makes the lookup return null.
            get { return ResourceManager.GetString("ApplicationTest", Culture); }
        }

        internal static string Text_MessageCell
        {
            get { return ResourceManager.GetString("Text_MessageCell", Culture); }
        }

        internal static string Error_Text_MessageCell
        {
            get { return ResourceManager.GetString("Error_Text_MessageCell", Culture); }
        }

        internal static string Information_Text_MessageCell
        {
            get { return ResourceManager.GetString("Information_Text_MessageCell", Culture); }
        }

        internal static string Warning_Text_MessageCell
        {
            get { return ResourceManager.GetString("Warning_Text_MessageCell", Culture); }
        }

        internal static string Location_LineNumber
        {
            get { return ResourceManager.GetString("Location_LineNumber", Culture); }
        }

        internal static string Status_Pass
        {
            get { return ResourceManager.GetString("Status_Pass", Culture); }
        }

        internal static string Status_Fail
        {
            get { return ResourceManager.GetString("Status_Fail", Culture); }
        }

        /// <summary>
        /// The four Run properties read four distinct keys; nothing here picks among them, so the
        /// caller must choose the right one.
        /// </summary>
        internal static string RunPassWithConditionMet
        {
            get { return ResourceManager.GetString("RunPassWithConditionMet", Culture); }
        }

        internal static string RunPassConditionNotMet
        {
            get { return ResourceManager.GetString("RunPassConditionNotMet", Culture); }
        }

        internal static string RunFailConditionMet
        {
            get { return ResourceManager.GetString("RunFailConditionMet", Culture); }
        }

        internal static string RunFailConditionNotMet
        {
            get { return ResourceManager.GetString("RunFailConditionNotMet", Culture); }
        }

        /// <summary>
        /// Read fresh on every access like the others, so a Culture change takes effect at once.
        /// </summary>
        internal static string Information_GeneratingTestcases
        {
            get { return ResourceManager.GetString("Information_GeneratingTestcases", Culture); }
        }

        internal static string Information_Execution_Completed
        {
            get { return ResourceManager.GetString("Information_Execution_Completed", Culture); }
        }

        internal static string Testcase_Execution_Started
        {
            get { return ResourceManager.GetString("Testcase_Execution_Started", Culture); }
        }

        internal static string Testcase_Execution_InProgress
        {
            get { return ResourceManager.GetString("Testcase_Execution_InProgress", Culture); }
        }

        internal static string Testcase_Execution_Finished
        {
            get { return ResourceManager.GetString("Testcase_Execution_Finished", Culture); }
        }

        internal static string Testcase_Execution_Aborted
        {
            get { return ResourceManager.GetString("Testcase_Execution_Aborted", Culture); }
        }

        internal static string Testcase_PreconditionNotMet
        {
            get { return ResourceManager.GetString("Testcase_PreconditionNotMet", Culture); }
        }

        internal static string Testcase_PLCSIM_Initialize_Failed
        {
            get { return ResourceManager.GetString("Testcase_PLCSIM_Initialize_Failed", Culture); }
        }

        internal static string Testcase_EmptyScope
        {
            get { return ResourceManager.GetString("Testcase_EmptyScope", Culture); }
        }

        internal static string Testcase_ScopeIsOnline
        {
            get { return ResourceManager.GetString("Testcase_ScopeIsOnline", Culture); }
        }

        /// <summary>
        /// The last entry follows the same pattern: one key equal to the property name, looked up
        /// with the class Culture.
        /// </summary>
        internal static string Warning_Overwrite_TestcasesTitle
        {
            get { return ResourceManager.GetString("Warning_Overwrite_TestcasesTitle", Culture); }
        }
    }
}
