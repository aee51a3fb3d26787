/*
 * Serves localized text for the test case editor, such as progress captions, undo and redo
 * entries, labels and an intellisense comment, from a resource table embedded in this assembly.
 * Every property reads through one ResourceManager, built on first use, and through the shared
 * Culture. Changing Culture therefore affects every string fetched afterwards.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The string table Editor.resx.
    /// </summary>
    internal class Editor
    {
        /// <summary>
        /// Stays null until the ResourceManager getter first runs; after that the same manager
        /// serves every lookup in this class.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        internal Editor()
        {
        }

        internal static ResourceManager ResourceManager
        {
            // Builds the manager on first read and then returns the stored one. It uses the
            // class's full name as the resource base name and the class's own assembly as the
            // place to look, so the embedded table must carry the same namespace and class name.
            get { return s_ResourceManager ?? (s_ResourceManager = new ResourceManager(typeof(Editor).FullName, typeof(Editor).Assembly)); }
        }

        /// <summary>
        /// Null unless a caller sets it; a null culture makes GetString use the current thread's UI
        /// culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property looks up the key spelled like its own name; a key missing from the table
        /// and its fallbacks yields null rather than an exception.
        /// </summary>
        internal static string Intellisense_RUN_Comment
        {
            get { return ResourceManager.GetString("Intellisense_RUN_Comment", Culture); }
        }

        internal static string Label_Testcases
        {
            get { return ResourceManager.GetString("Label_Testcases", Culture); }
        }

        internal static string Progress_Caption
        {
            get { return ResourceManager.GetString("Progress_Caption", Culture); }
        }

        internal static string Progress_ConsistencyCheck
        {
            get { return ResourceManager.GetString("Progress_ConsistencyCheck", Culture); }
        }

        internal static string Progress_ConsistencyCheck_Specific
        {
            get { return ResourceManager.GetString("Progress_ConsistencyCheck_Specific", Culture); }
        }

        internal static string Progress_EstablishConnection
        {
            get { return ResourceManager.GetString("Progress_EstablishConnection", Culture); }
        }

        internal static string Progress_PLCSIMInitialization
        {
            get { return ResourceManager.GetString("Progress_PLCSIMInitialization", Culture); }
        }

        internal static string Progress_PLCSIMSyncPoint
        {
            get { return ResourceManager.GetString("Progress_PLCSIMSyncPoint", Culture); }
        }

        internal static string Progress_StepExecution_Finishing
        {
            get { return ResourceManager.GetString("Progress_StepExecution_Finishing", Culture); }
        }

        /// <summary>
        /// Nothing is stored here: each read calls GetString again, so a Culture change shows on
        /// the next access.
        /// </summary>
        internal static string Progress_StepExecution_InProgress
        {
            get { return ResourceManager.GetString("Progress_StepExecution_InProgress", Culture); }
        }

        internal static string Progress_TestcaseExecution
        {
            get { return ResourceManager.GetString("Progress_TestcaseExecution", Culture); }
        }

        internal static string UndoRedo_ExecuteTestcase
        {
            get { return ResourceManager.GetString("UndoRedo_ExecuteTestcase", Culture); }
        }

        internal static string UndoRedo_SelectFromIntellisense
        {
            get { return ResourceManager.GetString("UndoRedo_SelectFromIntellisense", Culture); }
        }

        internal static string UndoRedo_DeleteText
        {
            get { return ResourceManager.GetString("UndoRedo_DeleteText", Culture); }
        }

        internal static string UndoRedo_InsertText
        {
            get { return ResourceManager.GetString("UndoRedo_InsertText", Culture); }
        }

        internal static string UndoRedo_PropertyModified
        {
            get { return ResourceManager.GetString("UndoRedo_PropertyModified", Culture); }
        }
    }
}
