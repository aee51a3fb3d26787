using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Export
{
    /// <summary>
    /// Defines operational flags for the export operation.
    /// </summary>
    [Flags]
    public enum ExportOptions
    {
        /// <summary>
        /// No options at all
        /// </summary>
        None = 0,

        /// <summary>
        /// Skips all UI interaction (like messages or progress panes) as prerequisite for unused
        /// </summary>
        Silent = 0x01,
    }
}
