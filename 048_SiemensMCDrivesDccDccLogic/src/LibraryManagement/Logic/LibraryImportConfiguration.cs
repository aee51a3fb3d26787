using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Defines library specific operational flags.
    /// </summary>
    [Flags]
    public enum LibraryImportConfiguration
    {
        /// <summary>
        /// No options at all
        /// </summary>
        None = 0,

        /// <summary>
        /// Library imports don't show a message box
        /// </summary>
        Silent = 0x01
    }
}
