/*
 * Gives online-change code access to one device, starting from its offline core object. It
 * provides the CCI and file-transfer channels, consistency services, the monitoring-mode service,
 * the online state and the protection state. Most lookups go through the Mnpt object, which is
 * found once from the offline core object and cached, as are the online service and the online
 * device proxy. These caches are filled on first use and never reset, so an instance keeps working
 * against the objects it first resolved.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.MC.Drives.Dcc.DccLogic.Online;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal class SinamicsDevice : IDccCompatibleDevice
    {
        readonly IWorkingContext m_WorkingContext;
        readonly ICoreObject m_OfflineCoreObject;
        /// <summary>
        /// These three fields start null and are filled on first use by the private getters below
        /// and by GetRealOnlineDeviceProxy.
        /// </summary>
        ICoreObject m_OfflineMnptObject;
        IOnlineService m_OnlineService;
        RealOnlineDeviceProxy m_RealOnlineDeviceProxy;


        public SinamicsDevice(ICoreObject offlineCoreObject, IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            m_OfflineCoreObject = offlineCoreObject;
        }

        public ICoreObject CoreObject { get { return m_OfflineCoreObject; } }

        /// <summary>
        /// On each call this looks up the online object for the Mnpt object and asks the accessor
        /// service, from the working context's DlcResolver, for the channel.
        /// </summary>
        public IDccCciChannel GetCCIInterface()
        {
            var mnptOnlineObject = GetOnlineService().FindOnlineObject(GetOfflineMnptObject());
            return m_WorkingContext.DlcResolver.Get<IDccUploadOaInfos>(DccBasisDlcServiceIds.s_DccSdrServiceAccessorDlc).GetCciChannel(mnptOnlineObject);
        }

        public IDccMcConnectionChannel GetFileTransferConnection()
        {
            var mnptOnlineObject = GetOnlineService().FindOnlineObject(GetOfflineMnptObject());
            return m_WorkingContext.DlcResolver.Get<IDccUploadOaInfos>(DccBasisDlcServiceIds.s_DccSdrServiceAccessorDlc).GeMcConnectionChannel(mnptOnlineObject);
        }

        public IConsistencyServices GetConsistencyServices()
        {
            return new ConsistencyEvaluatorAccessor(GetRealOnlineDeviceProxy());
        }

        /// <summary>
        /// The proxy is built once, from the Mnpt object and the online service.
        /// GetConsistencyServices and GetOnlineEngineeringDeviceInformation both use this same
        /// instance.
        /// </summary>
        public RealOnlineDeviceProxy GetRealOnlineDeviceProxy()
        {
            if (m_RealOnlineDeviceProxy == null)
            {
                m_RealOnlineDeviceProxy = RealOnlineDeviceProxyFactory.LookupConsistencyData(GetOfflineMnptObject(), GetOnlineService());
            }

            return m_RealOnlineDeviceProxy;
        }

        public IDccMonitoringModeService GetMonitoringModeService()
        {
            // This service comes from DlcManager rather than DlcResolver and is not cached here.
            return (IDccMonitoringModeService)m_WorkingContext.DlcManager.Load(DlcServiceIds.s_DccMonitoringModeTracker);
        }

        public bool IsOnline()
        {
            // Online state is checked on the offline core object itself, not on the Mnpt object.
            return new UDevice(m_OfflineCoreObject).IsOnline(null);
        }

        public OnlineEngineeringDeviceInformation GetOnlineEngineeringDeviceInformation()
        {
            return GetRealOnlineDeviceProxy().OnlineEngineeringDeviceInformation;
        }

        public bool IsWriteProtected()
        {
            // The working context comes from the Mnpt object, not from the one passed to the
            // constructor, while the provider is tied to the offline core object.
            var workingContext = Utilities.GetWorkingContextOfCoreObject(GetOfflineMnptObject());
            var protectionProvider = DeviceProtectionStateProviderAccessor.GetOrCreateDriveProtectionStateProvider(m_OfflineCoreObject, workingContext);
            return protectionProvider.IsDeviceWriteProtected();
        }

        public bool IsKnowHowProtected()
        {
            var workingContext = Utilities.GetWorkingContextOfCoreObject(GetOfflineMnptObject());
            var protectionProvider = DeviceProtectionStateProviderAccessor.GetOrCreateDriveProtectionStateProvider(m_OfflineCoreObject, workingContext);
            return protectionProvider.IsDeviceKnowhowProtected();
        }

        IOnlineService GetOnlineService()
        {
            if (m_OnlineService == null)
            {
                m_OnlineService = TiaOnlineServiceLoader.GetOnlineService(GetOfflineMnptObject());
            }
            return m_OnlineService;
        }

        ICoreObject GetOfflineMnptObject()
        {
            if (m_OfflineMnptObject == null)
            {
                m_OfflineMnptObject = DccDeviceNavigation.GetMainNonProgrammableTargetData(m_OfflineCoreObject);
            }
            return m_OfflineMnptObject;
        }
    }
}
