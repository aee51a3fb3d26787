using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    /// <summary>
    /// Defines operational flags for the import operation.
    /// </summary>
    [Flags]
    public enum ImportConfiguration
    {
        /// <summary>
        /// No options at all
        /// </summary>
        None = 0,

        /// <summary>
        /// Skips all UI interaction (like messages or progress panes) as prerequisite for unused
        /// </summary>
        Silent = 0x01,

        /// <summary>
		/// Imports without remapping and adjustment but rename if duplicates encountered. 
        /// If not set the default import with full remapping and adjustment is invoked
        /// </summary>
        RenameOnConflict = 0x02,

        /// <summary>
        /// The API's name for RenameOnConflict: charts whose names are taken are renamed, with a
        /// warning.
        /// </summary>
        ExecuteWarningAssigmNameContent = RenameOnConflict,

        /// <summary>
        /// Parameter numbers that are taken are assigned anew, with a warning, and the caller gets
        /// the map of old to new numbers.
        /// </summary>
        ExecuteWarningAssigmParameterNumber = 0x04
    }
}
