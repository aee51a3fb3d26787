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

        /// <summary>
        /// The API's export of a chart container, which adds the charts as members of the
        /// device's program data; the files written are those of a plain export
        /// </summary>
        AddDccChartAsMemberOfPlc = 0x02,

        /// <summary>
        /// The options an export through the API uses now: those of a plain export
        /// </summary>
        Current = None,
    }
}
