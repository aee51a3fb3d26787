namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Numbers and paths of the drive domain that the DCC logic relies on.
    /// </summary>
    internal static class DccDomainConstants
    {
        /// <summary>
        /// Distance between the run-time-group setting parameters (time slice, sample time, computing
        /// load) of consecutive root charts, from 21100 on: the chart's RuntimeGroupParameterNumber,
        /// 21100 + 5 * (ChartId - 1).
        /// </summary>
        public const ushort s_StepSizeForRtgConfigParam = 5;

        /// <summary>
        /// The drive descriptions of the installation, relative to its folder; the library
        /// certificates are in its Keys folder.
        /// </summary>
        public const string s_DriveDescriptionsPathRelative = @"Data\Startdrive\DriveDescriptions";
    }
}
