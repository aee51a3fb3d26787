using Siemens.Automation.ObjectFrame;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Holds the LibraryMetaChart specific common text constants.
    /// </summary>
    internal static class LibraryConstants
    {
        #region constants

        /// <summary>
        /// Ressource like name for the Type system folder of libraries. One of the four possible well known core objects.
        /// </summary>
        internal const string s_LibraryTypeSystemFolder = "LibraryTypeSystemFolder";

        /// <summary>
        /// Ressource like name for the type system folder of libraries system objects. One of the four possible well known core objects.
        /// </summary>
        internal const string s_LibrarySystemTypeSystemFolder = "LibrarySystemTypeSystemFolder";

        /// <summary>
        /// File name of DCB libraries.
        /// </summary>
        internal const string s_DcbLibFileNamePrefix = "dcblibV3_1_sinamics";

        /// <summary>
        /// File name of Library Tooltips.
        /// </summary>
        internal const string s_DcbLibTooltipFileName = "CTSDRBausteintooltips";

        /// <summary>
        /// Path to Drive Library Tooltips in case english has been chosen.
        /// </summary>
        internal const string s_TooltipPathEn = @".." + @"\" + @"Help\en-US" + @"\" + @"{0}enUS.zip";

        #endregion
    }
}
