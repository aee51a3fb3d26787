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
        Silent = 0x01,

        /// <summary>
        /// For imports through the API: a library whose version is already in the project is not
        /// refused (AlreadyImported); the project's copy stays and the import counts as done.
        /// </summary>
        Replace = 0x02
    }
}
