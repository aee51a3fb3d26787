/*
 * Keeps the sequence grid in step with the chart's online context state. The constructor hooks the
 * view frame's Closing and VisibleChanged events, takes the drive object from the chart container,
 * registers for online changes through the base class and subscribes to the context state handler.
 * Each state change stores the new state and rebuilds the grid on the main thread. Going offline
 * unsubscribes, while going online or a visibility change subscribes again, with
 * m_IsRegisteredForStateChange preventing a second subscription.
 */
using System;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Siemens.Welrator.ES.Interfaces;
using OnlineContextState = Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState;


namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.UI
{
    // PERMANENT: DOMAIN-SPECIFIC
    internal class ChartSequenceGridUpdateManager : DriveObjectOnlineStateChangeHandlerBase
    {
        #region Defensive checks

        private readonly BrowsableGridEnvironment m_Environment;
        private readonly IDomainObject m_DomainObject;
        /// <summary>
        /// Created lazily on the first registration and reused afterwards; released only on
        /// disposal.
        /// </summary>
        private OnlineContextState.OnlineContextStateHandler m_OnlineContextStateHandler;
        /// <summary>
        /// Set by Closing so that the next VisibleChanged unhooks the frame handlers instead of
        /// registering again.
        /// </summary>
        private bool m_IsFrameViewClosing;
        /// <summary>
        /// True while OnOnlineContextStateChanged is subscribed; reset when going offline.
        /// </summary>
        private bool m_IsRegisteredForStateChange;

        #endregion

        /// <summary>
        /// Last state reported by the handler; keeps its default until the first change.
        /// </summary>
        internal OnlineContextState.OnlineContextStates OnlineContextState { get; private set; }

        #region Cstor

        public ChartSequenceGridUpdateManager(IBrowsable browsableObject,
            BrowsableGridEnvironment environment) : base(environment.WorkingContext)
        {
            m_Environment = environment;
            m_DomainObject = browsableObject as IDomainObject;
            m_IsFrameViewClosing = false;

            m_Environment.ViewFrame.Closing += OnClosing;
            m_Environment.ViewFrame.VisibleChanged += OnVisibleChanged;

            // Only chart containers are accepted; any other object makes the constructor throw
            // ArgumentException.
            if (UChartContainer.IsChartContainer(m_DomainObject))
            {
                var sfc = new UChartContainer(m_DomainObject);
                m_OfflineDriveObjectCoreObject = sfc.DriveObject.CoreObject;
            }
            else
            {
                throw new ArgumentException("IBrowsable must be Resource object!", "browsableObject");
            }

            RegisterForOnline();
            // Subscribes at once when the device is already online.
            RegisterAndEvaluateChartOnlineContextStateHandler();
        }

        #endregion

        protected override void DisposeImpl()
        {
            m_OnlineContextStateHandler?.Unregister(OnOnlineContextStateChanged);
            m_OnlineContextStateHandler = null;
        }

        protected override void GoneOnlineImpl()
        {
            RegisterAndEvaluateChartOnlineContextStateHandler();
        }

        protected override void GoingOfflineImpl()
        {
            m_OnlineContextStateHandler?.Unregister(OnOnlineContextStateChanged);
            m_IsRegisteredForStateChange = false;
        }

        #region Private Methods

        /// <summary>
        /// Rebuilds the grid only when the frame is open, the view is not closed, the grid exists,
        /// is created and is not disposing, and a support factory is set; otherwise it returns
        /// silently. The rebuild requests row, cell, font, cell-update and data-binding support.
        /// </summary>
        private void UpdateGrid()
        {
            if (m_Environment.ViewFrame == null || m_Environment.ViewFrame.IsClosed)
            {
                return;
            }

            if (m_Environment == null || m_Environment.ViewIsClosed)
            {
                return;
            }

            if ((m_Environment.AssociatedGrid == null)
                || m_Environment.AssociatedGrid.Disposing
                || !m_Environment.AssociatedGrid.Created)
            {
                return;
            }

            if (m_Environment.SupportFactory == null)
            {
                return;
            }

            BrowsableGridCreator.UpdateGrid(m_Environment.AssociatedGrid,
                m_Environment.WorkingContext,
                m_Environment.SupportFactory,
                Supports.SupportRowFactory | Supports.SupportCellFactory |
                Supports.SupportCellFontFactory | Supports.SupportCellUpdate |
                Supports.DataBinding
                );
        }

        private void OnClosing(object sender, EventArgs e)
        {
            m_IsFrameViewClosing = true;
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
            if (m_IsFrameViewClosing)
            {
                // After closing, both handlers are removed so the closed frame no longer calls
                // back into this object.
                m_Environment.ViewFrame.Closing -= OnClosing;
                m_Environment.ViewFrame.VisibleChanged -= OnVisibleChanged;
            }
            else
            {
                // Has no effect when already subscribed or when the device is offline.
                RegisterAndEvaluateChartOnlineContextStateHandler();
            }
        }

        private void OnOnlineContextStateChanged(object sender, OnlineContextStateEventArgs e)
        {
            OnlineContextState = e.ChartOnlineContextState;

            // UpdateGrid touches WinForms controls, so it is handed to ExecuteActionInMain rather
            // than called directly.
            DccSyncJob<object>.ExecuteActionInMain(UpdateGrid, string.Empty);
        }

        private void RegisterAndEvaluateChartOnlineContextStateHandler()
        {
            // Nothing is done while the drive object is missing, being deleted or already deleted.
            if ((m_OfflineDriveObjectCoreObject == null)
                || m_OfflineDriveObjectCoreObject.IsDeleting
                || m_OfflineDriveObjectCoreObject.IsDeleted)
            {
                return;
            }

            if (m_OnlineContextStateHandler == null)
            {
                m_OnlineContextStateHandler =
                    new ChartSequenceOnlineContextStateHandler(m_DomainObject,
                        m_Environment.WorkingContext,
                        m_OfflineDriveObjectCoreObject);
            }

            var driveObject = new UDriveObject(m_OfflineDriveObjectCoreObject);
            // Subscribes only when the device is online and no subscription exists yet.
            if (driveObject.UDevice.IsOnline() && !m_IsRegisteredForStateChange)
            {
                m_OnlineContextStateHandler.RegisterAndEvaluateOnlineContextState(
                    OnOnlineContextStateChanged);
                m_IsRegisteredForStateChange = true;
            }
        }

        #endregion
    }
}
