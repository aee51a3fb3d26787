namespace Siemens.MC.Drives.Dcc.DccLogic.SdrServices
{
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
    using Siemens.MC.Drives.Dcc.Common.Tools;

    /// <summary>
    /// Provides services for obtaining installation information of Dcc support OA packages.
    /// </summary>
    internal class OaInstallationInfoProvider
    {
        /// <summary>
        /// Reference to the information provider
        /// </summary>
        private readonly IOaInstallationInfoProvider m_infoProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="OaInstallationInfoProvider"/> class.
        /// </summary>
        /// <param name="workingContext">Working context</param>
        public OaInstallationInfoProvider(IWorkingContext workingContext)
        {
            // The info provider is not resolved from the working context directly; it is reached
            // through the DCC SDR service accessor loaded from the DLC manager.
            IDccSdrServiceAccessor p = BasicsExtensions.GetService<IDccSdrServiceAccessor>(workingContext.DlcManager.Load(DccBasisDlcServiceIds.s_DccSdrServiceAccessorDlc));
            this.m_infoProvider = BasicsExtensions.GetService<IOaInstallationInfoProvider>(p);
            // Checked once here so the forwarding methods below need no null checks.
            Result.VerifyNotNull(this.m_infoProvider, "m_infoProvider");
        }

        /// <summary>
        /// Get AppInfo of the most up to date Dcblib OA package id.
        /// </summary>
        /// <returns>AppIdentifier of the Dcblib OA</returns>
        public string GetLatestInstalledDcbLibOaAppIdentifier()
        {
            // Returns the app identifier string, not a package ID object.
            return this.m_infoProvider.GetLatestInstalledDcbLibOaAppIdentifier();
        }

        /// <summary>
        /// Get Installed Dcc OA package id information.
        /// </summary>
        /// <returns>List of info about installed Dcc OAs</returns>
        public IEnumerable<IDccOaPackageId> GetAllInstalledDccOaInfo()
        {
            return this.m_infoProvider.GetAllInstalledDccOaInfo();
        }
        
        /// <summary>
        /// Get full path of Oa files.
        /// </summary>
        /// <param name="packageId">OA package id</param>
        /// <returns>full dcblib path of the particular drive type</returns>
        public string GetOemOaInstallationPath(IDccOaPackageId packageId)
        {
            // The path depends on the given package ID.
            return this.m_infoProvider.GetOemOaInstallationPath(packageId);
        }
    }
}
