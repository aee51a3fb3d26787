using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.UI;
using System;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing
{
    /// <summary>
    /// data storage object that are needed to create sequence grid
    /// </summary>
    internal class BrowsableGridEnvironment
    {
        #region private members

        /// <summary>
        /// Shared state for one sequence grid. It holds the offline drive object, the online
        /// counterpart while one is found, and the closed flag that every asynchronous handler
        /// checks.
        /// </summary>
        private readonly ICoreObject m_OfflineCoreObject;

        private ICoreObject m_OnlineCoreObject;
        private IOnlineService m_OnlineService;

        #endregion

        #region private properties
        /// <summary>
        /// Uses the online object when one was found, otherwise the offline one, so parameter
        /// access works in both modes.
        /// </summary>
        internal ICoreObject ActualCoreObject => m_OnlineCoreObject ?? m_OfflineCoreObject;

        internal ChartSequenceGridUpdateManager OnlineContextGridUpdateManager { get; set; }

        internal ICoreObject ControlUnitCoreObject
        {
            get
            {
                return DccDeviceNavigation.GetMainNonProgrammableTargetData(m_OfflineCoreObject);
            }
        }

        internal bool IsOnline
        {
            get
            {
                // Without an online object the view counts as offline, whatever the device
                // reports. Otherwise the device's own state decides.
                if (m_OnlineCoreObject == null) return false;

                var deviceData = DccDeviceNavigation.GetDevice(m_OfflineCoreObject, null);
                var device = new UDevice(deviceData);
                return device.IsOnline();
            }
        }

        internal IWorkingContext WorkingContext { get; }

        public bool ViewIsClosed { get; private set; }
        #endregion


        #region public properties

        /// <summary>
        /// Provide the onlineservice.
        /// </summary>
        public IOnlineService OnlineService
        {
            get
            {
                // The service is loaded lazily and never after close, so a closed view gets null
                // instead of reloading it.
                if (m_OnlineService == null && !ViewIsClosed)
                {
                    m_OnlineService =
                        (IOnlineService) WorkingContext.DlcManager.Load(DlcServiceIds.s_OnlineService, true);
                }

                return m_OnlineService;
            }
        }

        internal IViewFrame ViewFrame { get; set; }

        /// <summary>
        /// SequenceView property
        /// </summary>
        internal SequenceView SequenceView { get; set; }

        /// <summary>
        /// AssociatedGrid property
        /// </summary>
        internal Grid AssociatedGrid { get; set; }

        /// <summary>
        /// Online Context property
        /// </summary>
        internal OnlineContextStates OnlineContextState
        {
            // OnlineContextGridUpdateManager must be set before this property is read.
            get => OnlineContextGridUpdateManager.OnlineContextState;
        }

        /// <summary>
        /// SupportFactory property
        /// </summary>
        public SequenceGridSupportFactory SupportFactory { get; set; }

        #endregion

        #region public event

        /// <summary>
        /// Event for signalizing that the view was closed
        /// and the the object can be disposed.
        /// </summary>
        internal event System.EventHandler ViewClosedEvent;

        #endregion

        #region constructor

        /// <summary>
        /// Create instance and initialize <see cref="WorkingContext"/>
        /// and <see cref="OnlineService"/> in constructor
        /// </summary>
        /// <param name="workingContext">
        ///Provides the framework context, eg. access to current project, language,...</param>
        ///<param name="driveCoreObject">Parent Drive Core object
        ///</param>
        public BrowsableGridEnvironment(IWorkingContext workingContext, ICoreObject driveCoreObject)
        {
            WorkingContext = workingContext;
            m_OfflineCoreObject = driveCoreObject;
            // The online object is looked up already in the constructor, so a view opened while
            // online starts online.
            SetOnlineCoreObject();
        }

        #endregion

        #region methods/functions

        /// <summary>
        /// search for online core object and if it found, store it
        /// </summary>
        internal void SetOnlineCoreObject()
        {
            // Runs synchronously on the main thread. The returned value is always true.
            DccSyncJob<bool>.ExecuteFuncInMain(() =>
            {
                if (!ViewIsClosed && OnlineService.IsOnline)
                {
                    ICoreObject mainNonProgrammableTarget = DccDeviceNavigation.GetMainNonProgrammableTargetData(m_OfflineCoreObject);
                    // The online object is only taken when the main target reports Ok. Any other
                    // state leaves it null, and ActualCoreObject then falls back to the offline
                    // object.
                    if (OnlineService.GetOnlineState(mainNonProgrammableTarget) ==
                        Automation.DomainModel.TargetOnlineState.Ok)
                    {
                        m_OnlineCoreObject = OnlineService.FindOnlineObject(m_OfflineCoreObject);
                        return true;
                    }
                }
                m_OnlineCoreObject = null;
                return true;
            }, "");
        }

        /// <summary>
        /// reset the online coreobject
        /// </summary>
        internal void ResetOnlineCoreObject()
        {
            m_OnlineCoreObject = null;
        }

        /// <summary>
        /// Method for final actions when the view is closing
        /// </summary>
        internal void CloseView()
        {
            // The flag is set before the event is raised, so handlers and queued jobs already see
            // a closed view. Clearing the event afterwards keeps subscribers from being invoked
            // again.
            ViewIsClosed = true;
            ViewClosedEvent?.Invoke(this, new EventArgs());
            ViewClosedEvent = null;
            if (AssociatedGrid != null)
            {
                AssociatedGrid.Dispose();
                AssociatedGrid = null;
            }
            OnlineContextGridUpdateManager?.Dispose();
            m_OnlineCoreObject = null;
            m_OnlineService = null;
        }

        #endregion
    }
}
