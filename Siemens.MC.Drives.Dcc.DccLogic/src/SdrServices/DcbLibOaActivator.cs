namespace Siemens.MC.Drives.Dcc.DccLogic.SdrServices
{
    using System.Collections.Generic;
    using Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Dcc.Common.Tools;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

    /// <summary>
    /// Provides Dcblib oa activation and information services.
    /// </summary>
    internal class DcbLibOaActivator
    {
        /// <summary>
        /// Provides Dcblib Oa activation services.
        /// </summary>
        private readonly IDcbLibOaActivator m_DcbLibOaActivator;

        /// <summary>
        /// Initializes a new instance of the <see cref="DcbLibOaActivator"/> class.
        /// Construct a DcblibOaActivator for the drive object.
        /// </summary>
        /// <param name="workingContext">Specifies a working context.</param>
        /// <param name="driveObjectCoreObject">Specifies the drive object to operate on</param>
        public DcbLibOaActivator(IWorkingContext workingContext, ICoreObject driveObjectCoreObject)
        {
            // Same resolution as the other drive object services: the interface is taken from the
            // drive object passed here and checked once, so the methods need no null checks.
            IDriveObjectServiceResolver driveObjectServiceResolver = Utilities.LoadService<IDriveObjectServiceResolver>(workingContext);
            this.m_DcbLibOaActivator = driveObjectServiceResolver.GetDriveObjectAs<IDcbLibOaActivator>(driveObjectCoreObject);
            Result.VerifyNotNull(this.m_DcbLibOaActivator, "m_DcbLibOaActivator");
        }

        /// <summary>
        /// Gets the path of the OA dcblib containing this drive object.
        /// </summary>
        /// <returns>Path of dcblib</returns>
        public string GetDcblibPath()
        {
            return this.m_DcbLibOaActivator.GetActivatedDcblibPath();
        }

        /// <summary>
        /// Ensure dcb and its child dcbs, if any, are activated.
        /// If dcb is not activated, exception is thrown.
        /// It is useful for scenarios where dcb should be activated before accessing its contents.
        /// </summary>
        public void EnsureActivatedDcbLib()
        {
            // Call before reading dcb contents; the activation check and any exception come from
            // the wrapped service.
            this.m_DcbLibOaActivator.EnsureActivatedDcbLib();
        }

        /// <summary>
        /// Gets a list of dcb package id containing the standard dcb that can be run on the device.
        /// </summary>
        /// <returns>List of dcb package id.</returns>
        public List<IDccOaPackageId> GetDcbStandardLibsThatCanRunOnTheDevice()
        {
            // The list is returned as the service gives it; no copy is made here.
            return this.m_DcbLibOaActivator.GetDcbStandardLibsThatCanRunOnTheDevice();
        }
    }
}
