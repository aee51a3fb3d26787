using System.Threading.Tasks;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Online;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic
{
    /// <summary>
    /// For online monitoring
    /// </summary>
    internal class SinamicsOnlineTarget : OnlineTarget
    {
        /// <summary>
        /// The current working context
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;
        /// <summary>
        /// The corresponding online drive object
        /// </summary>
        private readonly ICoreObject m_OnlineTarget;

        private readonly IDccParameterReaderFactory m_DccParameterReaderFactory;

        private readonly IOnlineDccPinReaderFactory m_DccPinReaderFactory;

        /// <summary>
        /// Property that gets the offline object of the online target
        /// </summary>
        public ICoreObject OfflineObject =>
            ((IOnlineService)m_OnlineTarget.GetWorkingContextOfCoreObject().DlcManager.Load(DlcServiceIds.s_OnlineService))?.FindOfflineObject(m_OnlineTarget);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workingContext">The current working context</param>
        /// <param name="target">The corresponding online drive object</param>
        public SinamicsOnlineTarget(IWorkingContext workingContext, ICoreObject target)
        {
            // The reader factories are loaded from the project context taken from persistence, not
            // from the target's own context.
            m_WorkingContext = workingContext;
            m_OnlineTarget = target;

            var projectContext = m_WorkingContext.CheckAndGetProjectContextFromPersistence();
            m_DccParameterReaderFactory = (IDccParameterReaderFactory) projectContext.DlcManager.Load(DccBasisDlcServiceIds.s_DccParameterReader);
            m_DccPinReaderFactory = (IOnlineDccPinReaderFactory)projectContext.DlcManager.Load(DccBasisDlcServiceIds.s_DccPinReader);
        }

        /// <summary>
        /// Creates a cyclic reader for accessing the online data on the connected target CPU
        /// </summary>
        public override IOnlineCyclicReader CreateCyclicReader(OnlineCycleType cycleType)
        {
            // The reader is returned at once, before its parameter and pin readers exist. Both are
            // created and attached later on a task-pool thread, so early cycles may run without
            // them.
            SinamicsOnlineCyclicReader ocr = new SinamicsOnlineCyclicReader(null, null);
            Task.Factory.StartNew(() =>
            {
                IDccParameterReader paramReader = m_DccParameterReaderFactory.CreateDccParameterReader(m_WorkingContext, m_OnlineTarget);
                ocr.SetParameterReader(paramReader);
                var pinReader = m_DccPinReaderFactory.CreateDccPinReader(m_WorkingContext, m_OnlineTarget);
                ocr.SetPinReader(pinReader);
            });

            return ocr;
        }

        /// <summary>
        /// Creates a online address of a given domain object
        /// </summary>
        /// <param name="domainObject">The domain object for which an online address has to be created</param>
        /// <returns></returns>
        public override IOnlineAddress GetOnlineAddress(IDomainObject domainObject)
        {
            // Returns null when the domain object does not yield a block pin, so only pins get an
            // online address.
            UBlockPin driveBlockPin = UBlockPin.CreateObject(domainObject);
            if (driveBlockPin == null)
            {
                return null;
            }
            else
            {
                return new SinamicsOnlinePinAddress(driveBlockPin);
            }
        }

        public override void OnConnectionStateChanged(ConnectionState connectionState)
        {
            NotifyMonitoringModeTracker(connectionState);
        }

        /// <summary>
        /// Does nothing when there is no offline object. The tracker is looked up in the offline
        /// object's context and may be absent, which is why the call is null-conditional.
        /// </summary>
        private void NotifyMonitoringModeTracker(ConnectionState connectionState)
        {
            var offlineObject = OfflineObject;
            if (offlineObject == null)
            {
                return;
            }

            var projectContext = offlineObject.GetWorkingContextOfCoreObject();
            var monitoringModeTracker = (MonitoringModeTracker)projectContext.DlcManager.Load(DlcServiceIds.s_DccMonitoringModeTracker);
            monitoringModeTracker?.SetState(offlineObject, connectionState);
        }
    }
}
