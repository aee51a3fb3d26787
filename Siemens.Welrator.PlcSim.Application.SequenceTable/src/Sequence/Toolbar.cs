/*
 * Looks up the sequence toolbar's time-format texts and icons from its own resource set, with
 * every property reading through the one ResourceManager and the shared Culture.
 */
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.PlcSim.Sequence
{
    /// <summary>
    /// The sequence toolbar's texts and icons (time formats, interval unit).
    /// </summary>
    public static class Toolbar
    {
        /// <summary>
        /// The base name must match the embedded resource name; the getters cache nothing and look
        /// up again on each read.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Siemens.Welrator.PlcSim.Sequence.Toolbar", typeof(Toolbar).Assembly);

        /// <summary>
        /// Null falls back to the current UI culture on each lookup.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string SequenceTimeFormatMilliseconds => ResourceManager.GetString("SequenceTimeFormatMilliseconds", Culture);
        public static string SequenceTimeFormatSeconds => ResourceManager.GetString("SequenceTimeFormatSeconds", Culture);
        public static string SequenceTimeFormatMinutes => ResourceManager.GetString("SequenceTimeFormatMinutes", Culture);
        public static string IntervalMsLabel => ResourceManager.GetString("IntervalMsLabel", Culture);
        /// <summary>
        /// GetObject returns object; an entry of another type makes the cast throw, while a missing
        /// entry stays null.
        /// </summary>
        public static System.Drawing.Icon ICO_PlcSim_TimeFormatClock => (System.Drawing.Icon)ResourceManager.GetObject("ICO_PlcSim_TimeFormatClock", Culture);
        public static System.Drawing.Icon ICO_PlcSim_TimeFormatMS => (System.Drawing.Icon)ResourceManager.GetObject("ICO_PlcSim_TimeFormatMS", Culture);
        public static System.Drawing.Icon ICO_PlcSim_TimeFormatSec => (System.Drawing.Icon)ResourceManager.GetObject("ICO_PlcSim_TimeFormatSec", Culture);
        public static System.Drawing.Icon ICO_PlcSim_TimeFormatMin => (System.Drawing.Icon)ResourceManager.GetObject("ICO_PlcSim_TimeFormatMin", Culture);
    }
}
