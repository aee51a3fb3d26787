using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    /// <summary>
    /// Flags enumeration defining possible engineering states.
    /// Read-only chart editor online mode, 
    /// </summary>
    [Flags]
    internal enum OnlineContextStates
    {
        /// <summary>
        /// nothing is going on
        /// </summary>
        None = 0x00,
        Offline = None,

        /// <summary>
        /// Editor was opened in readonly mode after the user accepted that the chart's content is outdated
        /// </summary>
        ChartEditorIsOnline = 0x01,

        /// <summary>
        /// Chart's sequence is inconsistency, e.g. user canceled a change request
        /// </summary>
        ChartSequenceIsInconsistent = 0x02,

        /// <summary>
        /// KnowHow protection is active, device is read-only
        /// </summary>
        DeviceKnowHowProtectionIsActive = 0x04,

        /// <summary>
        /// Write-Protection is active, device is read-only
        /// </summary>
        DeviceWriteProtectionIsActive = 0x08,

        /// <summary>
        /// Chart is different to the target chart. E.g.: user accepted outdated chart data
        /// </summary>
        ChartIsInconsistent = 0x10
    }

}
