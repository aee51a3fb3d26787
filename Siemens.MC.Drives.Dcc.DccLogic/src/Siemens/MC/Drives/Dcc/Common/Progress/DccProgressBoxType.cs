namespace Siemens.MC.Drives.Dcc.Common.Progress
{
    /// <summary>
    /// Kinds of progress boxes shown by DriveControlChart operations
    /// </summary>
    internal enum DccProgressBoxType
    {
        /// <summary>
        /// Import of a classic chart
        /// </summary>
        ImportDccClassicChart,

        /// <summary>
        /// Import of a chart
        /// </summary>
        ImportDccChart,

        /// <summary>
        /// Export of a chart
        /// </summary>
        ExportDccChart,

        /// <summary>
        /// Chart know-how protection
        /// </summary>
        ChartKnowHowProtector
    }
}
