/*
 * Static accessors for the localized texts and button images used by the sequence controls. Each
 * property looks up its key in the assembly's embedded resources on every read, using Culture.
 */
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.PlcSim.Sequence.Controls
{
    /// <summary>
    /// The texts and button images of the sequence controls (trigger editor, delay time, trace import columns).
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// Created once when the type is initialized. The base name must match the embedded
        /// resource name, or every lookup fails.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Siemens.Welrator.PlcSim.Application.SequenceTable.Resources", typeof(Resource).Assembly);

        /// <summary>
        /// While null, lookups use the current thread's UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null when the key is missing.
        /// </summary>
        public static string DelayTimeLabelText => ResourceManager.GetString("DelayTimeLabelText", Culture);
        public static string ColumnHeader_CheckBox => ResourceManager.GetString("ColumnHeader_CheckBox", Culture);
        public static string ColumnHeader_Name => ResourceManager.GetString("ColumnHeader_Name", Culture);
        public static string ColumnHeader_Address => ResourceManager.GetString("ColumnHeader_Address", Culture);
        public static string ID_Trigger_Event => ResourceManager.GetString("ID_Trigger_Event", Culture);
        public static string ID_Trigger_Tag => ResourceManager.GetString("ID_Trigger_Tag", Culture);
        public static string ID_Trigger_Value => ResourceManager.GetString("ID_Trigger_Value", Culture);
        public static string MeasurmentDialog_SelectSignal => ResourceManager.GetString("MeasurmentDialog_SelectSignal", Culture);
        /// <summary>
        /// A missing key gives null; a resource that is not an Image throws InvalidCastException.
        /// </summary>
        public static System.Drawing.Image ICO_PE_ButtonOK => (System.Drawing.Image)ResourceManager.GetObject("ICO_PE_ButtonOK", Culture);
        public static System.Drawing.Image ICO_PE_ButtonCancel => (System.Drawing.Image)ResourceManager.GetObject("ICO_PE_ButtonCancel", Culture);
    }
}
