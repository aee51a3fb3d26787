namespace Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic
{
    using Acx.BusinessLogic.Dcc.Interfaces;
    using Common.Navigation;

    /// <summary>
    /// A holder for DCB extension versions
    /// </summary>
    internal class DcbExtensionVersion
    {
        private readonly DccOaApplicationDescriptor m_OnlineDccOaApplicationDescriptor;
        private readonly DccOaApplicationDescriptor m_OfflineDccOaApplicationDescriptor;

        /// <summary>
        /// Gets the dcb extension name.
        /// </summary>
        public string Name => GetName();

        /// <summary>
        /// Gets the version of online DCB extension.
        /// </summary>
        public string OnlineVersion => DcbExtensionVersionHelper.GetVersion(m_OnlineDccOaApplicationDescriptor);

        /// <summary>
        /// Gets minimum Sinamics version of online DCB extension.
        /// </summary>
        public string OnlineMinimumSinamicsVersion => DcbExtensionVersionHelper.GetSinamicsVersion(m_OnlineDccOaApplicationDescriptor);

        /// <summary>
        /// Gets version of offline DCB extension.
        /// </summary>
        public string OfflineVersion => DcbExtensionVersionHelper.GetVersion(m_OfflineDccOaApplicationDescriptor);

        /// <summary>
        /// Gets minimum Sinamics version of offline DCB extension.
        /// </summary>
        public string OfflineMinimumSinamicsVersion => DcbExtensionVersionHelper.GetSinamicsVersion(m_OfflineDccOaApplicationDescriptor);

        /// <summary>
        /// Initializes a new instance of the <see cref="DcbExtensionVersion" /> class.
        /// </summary>
        /// <param name="onlineDccOaApplicationDescriptor">Online <see cref="DccOaApplicationDescriptor" /> object.</param>
        /// <param name="offlineDccOaApplicationDescriptor">Offline <see cref="DccOaApplicationDescriptor" /> object.</param>
        public DcbExtensionVersion(
            DccOaApplicationDescriptor onlineDccOaApplicationDescriptor,
            DccOaApplicationDescriptor offlineDccOaApplicationDescriptor)
        {
            // Either descriptor may be null when the extension exists only online or only offline.
            // The version properties pass them to the helper unchanged.
            m_OnlineDccOaApplicationDescriptor = onlineDccOaApplicationDescriptor;
            m_OfflineDccOaApplicationDescriptor = offlineDccOaApplicationDescriptor;
        }

        /// <summary>
        /// The name is recomputed on every access. The offline descriptor takes precedence, the
        /// online one is the fallback, and an empty string is returned when neither has a library
        /// name.
        /// </summary>
        private string GetName()
        {
            if (!string.IsNullOrEmpty(m_OfflineDccOaApplicationDescriptor?.LibraryName))
            {
                // Use offline data first because it is more likely to contain localized OA descriptors.
                return DcbExtensionVersionHelper.GetLibraryNameFromDisplayName(m_OfflineDccOaApplicationDescriptor.DisplayName, false);
            }

            if (!string.IsNullOrEmpty(m_OnlineDccOaApplicationDescriptor?.LibraryName))
            {
                return DcbExtensionVersionHelper.GetLibraryNameFromDisplayName(m_OnlineDccOaApplicationDescriptor.DisplayName, false);
            }

            return string.Empty;
        }
    }
}
