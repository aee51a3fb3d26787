/*
 * Looks up the sequence editor's localized strings from one named resource set in this assembly.
 * Every property passes its own key and the shared Culture to the same ResourceManager, so each
 * read is a fresh lookup and a Culture change shows on the next read.
 */
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.PlcSim.Sequence
{
    /// <summary>
    /// The sequence editor's texts: row actions, dialog captions and undo texts.
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// Created once for the type; the base name must match the embedded resource's name, or
        /// every lookup throws MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Siemens.Welrator.PlcSim.Sequence.Resource", typeof(Resource).Assembly);

        /// <summary>
        /// Null means each lookup uses the calling thread's current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// A key with no entry in any culture returns null rather than throwing.
        /// </summary>
        public static string Set_to_Value => ResourceManager.GetString("Set_to_Value", Culture);
        public static string Set_to_Frequency => ResourceManager.GetString("Set_to_Frequency", Culture);
        public static string Stop_Sequence => ResourceManager.GetString("Stop_Sequence", Culture);
        public static string Continuous_Sequence => ResourceManager.GetString("Continuous_Sequence", Culture);
        public static string Start_Sequence => ResourceManager.GetString("Start_Sequence", Culture);
        public static string Repeat_Sequence => ResourceManager.GetString("Repeat_Sequence", Culture);
        public static string Trigger_Condition => ResourceManager.GetString("Trigger_Condition", Culture);
        public static string ID_Import_From_Trace => ResourceManager.GetString("ID_Import_From_Trace", Culture);
        public static string ID_change_default_interval => ResourceManager.GetString("ID_change_default_interval", Culture);
        public static string ID_TriggerComment_For_Initial_Step => ResourceManager.GetString("ID_TriggerComment_For_Initial_Step", Culture);
        public static string DelayTimeDialogHeaderText => ResourceManager.GetString("DelayTimeDialogHeaderText", Culture);
        public static string TraceDialogHeaderText => ResourceManager.GetString("TraceDialogHeaderText", Culture);
    }
}
