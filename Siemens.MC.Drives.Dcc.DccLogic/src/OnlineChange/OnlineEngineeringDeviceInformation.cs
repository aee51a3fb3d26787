namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    /// <summary>
    /// Contains device information about online engineering support (applicable to advanced online engineering only).
    /// </summary>
    internal class OnlineEngineeringDeviceInformation
    {
        /// <summary>
        /// True if the device supports online engineering, otherwise false.
        /// </summary>
        public bool SupportsOnlineEngineering { get; }

        /// <summary>
        /// Path of the downloaded delta file on the device. Can be empty string or null if not supported.
        /// </summary>
        public string DeltaFileDownloadPath { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineEngineeringDeviceInformation"/> class.
        /// </summary>
        /// <param name="supportsOnlineEngineering">true if the device supports online engineering</param>
        /// <param name="deltaFileDownloadPath">Path of the downloaded delta file on the device. Can be empty string or null if not supported.</param>
        public OnlineEngineeringDeviceInformation(bool supportsOnlineEngineering, string deltaFileDownloadPath = "")
        {
            // Both values are stored as given, with no check.
            this.SupportsOnlineEngineering = supportsOnlineEngineering;
            // Omitting the argument yields an empty string, but null is not rejected, so readers
            // must treat null and empty alike.
            this.DeltaFileDownloadPath = deltaFileDownloadPath;
        }
    }
}
