using System;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Helper.Win7Taskbar
{
    /// <summary>
    /// Color options for the Progress Bar.
    /// </summary>
	public enum ThumbnailProgressState
    {
        /// <summary>
        /// No Progress Bar
        /// </summary>
        NoProgress = 0,

        /// <summary>
        /// Animated Blocks (even when "0%"). Can be converted to an inline Progress Bar when the app window is restored.
        /// </summary>
        Indeterminate = 1,

        /// <summary>
        /// Green Progress Bar
        /// </summary>
        Normal = 2,

        /// <summary>
        /// Red Progress Bar. Delete Paused -> Error, etc.
        /// </summary>
        Error = 4,

        /// <summary>
        /// Yellow Progress Bar. Copy Error -> Warning -> Paused
        /// </summary>
        Paused = 8
    }
}
