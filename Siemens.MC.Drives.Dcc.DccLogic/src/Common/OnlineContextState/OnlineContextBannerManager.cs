/*
 * Shows and hides an info banner on a view frame that displays a chart or a chart container. The
 * constructor picks the matching state handler and registers for the drive object's online
 * transitions. Going online or becoming visible registers that handler once, guarded by
 * m_RegisteredForStateChange. Going offline hides the banner and unregisters. State events are
 * passed to DccSyncJob.ExecuteActionInMain: a state of None hides the banner, and any other state
 * shows the handler's tooltip list. After the frame starts closing, the next visibility change
 * detaches every subscription.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;
using BusinessLogic = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using DccJob = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using FrameInfoArea = Siemens.Automation.FrameApplication.WindowManager.FrameInfoArea;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    internal class OnlineContextBannerManager : DriveObjectOnlineStateChangeHandlerBase
    {
        private readonly IViewFrame m_ViewFrame;

        private readonly IDomainObject m_DomainObject;

        /// <summary>
        /// Set by Closing, so the next VisibleChanged is handled as teardown and not as a re-show.
        /// </summary>
        private bool m_IsFrameViewClosing;

        private OnlineContextStateHandler m_OnlineContextStateHandler;

        /// <summary>
        /// Created lazily on the first DisplayBanner and reused afterwards.
        /// </summary>
        private UIBannerGenerator m_BannerGenerator;

        /// <summary>
        /// Prevents registering the handler twice while online; it is reset only when going
        /// offline.
        /// </summary>
        private bool m_RegisteredForStateChange;

        public OnlineContextBannerManager(IWorkingContext workingContext, IBrowsable browsableObject,
            IViewFrame viewFrame)
            : base(workingContext)
        {
            this.m_ViewFrame = viewFrame;

            this.m_IsFrameViewClosing = false;

            this.m_ViewFrame.Closing += this.OnClosing;
            this.m_ViewFrame.VisibleChanged += this.OnVisibleChanged;

            // Anything that is neither a chart container nor a chart is rejected with an
            // ArgumentException.
            this.m_DomainObject = browsableObject as IDomainObject;
            if (!BusinessLogic.UChartContainer.IsChartContainer(m_DomainObject)
                && !BusinessLogic.UChart.IsChart(m_DomainObject))
            {
                throw new ArgumentException("IBrowsable must be Program or Resource object!", nameof(browsableObject));
            }

            // Sets m_OfflineDriveObjectCoreObject and the handler, which the online callbacks
            // read, before registering for those callbacks.
            CreateOnlineContextStateHandler();
            RegisterForOnline();
        }

        protected override void DisposeImpl()
        {
            this.m_OnlineContextStateHandler?.Unregister(this.OnOnlineContextStateChanged);
            this.m_OnlineContextStateHandler = null;
        }

        protected override void GoneOnlineImpl()
        {
            RegisterAndEvaluateChartOnlineContextStateHandler();
        }

        protected override void GoingOfflineImpl()
        {
            this.HideBanner();
            this.m_OnlineContextStateHandler?.Unregister(OnOnlineContextStateChanged);
            // Cleared so that the next transition to online registers the handler again.
            this.m_RegisteredForStateChange = false;
        }

        private void OnClosing(object sender, EventArgs e)
        {
            this.m_IsFrameViewClosing = true;
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // Frame teardown: detach both frame events and stop listening for state changes.
            if (m_IsFrameViewClosing)
            {
                this.m_ViewFrame.Closing -= this.OnClosing;
                this.m_ViewFrame.VisibleChanged -= this.OnVisibleChanged;
                this.m_OnlineContextStateHandler?.Unregister(this.OnOnlineContextStateChanged);
                return;
            }

            // A frame that becomes visible may already be online, so registration is attempted
            // here too.
            if (this.m_ViewFrame.Visible)
            {
                RegisterAndEvaluateChartOnlineContextStateHandler();
            }
        }

        private void OnOnlineContextStateChanged(object sender, OnlineContextStateEventArgs e)
        {
            if (e.ChartOnlineContextState == OnlineContextStates.None)
            {
                // None means no flag is set, so the banner is hidden.
                DccJob.DccSyncJob<object>.ExecuteActionInMain(HideBanner, "");
            }
            else
            {
                DccJob.DccSyncJob<object>.ExecuteActionInMain(DisplayBanner, "");
            }
        }

        private void DisplayBanner()
        {
            if (m_BannerGenerator == null)
            {
                m_BannerGenerator = new UIBannerGenerator(this.m_ViewFrame, FrameInfoArea.BannerType.Info);
            }            

            // The tooltip list is taken fresh from the handler on every display. A null handler
            // passes null.
            m_BannerGenerator.Show(m_OnlineContextStateHandler?.GetTooltipForOnlineContextState());
        }

        private void HideBanner()
        {
            m_BannerGenerator?.Hide();
        }

        private void CreateOnlineContextStateHandler()
        {
            // A chart container gets the sequence handler, and a chart gets the editor handler.
            // Both record the drive object's core object. A handler is created only when none
            // exists yet.
            if (BusinessLogic.UChartContainer.IsChartContainer(m_DomainObject))
            {
                var uChartContainer = new BusinessLogic.UChartContainer(m_DomainObject);
                this.m_OfflineDriveObjectCoreObject = uChartContainer.DriveObject.CoreObject;

                if (this.m_OnlineContextStateHandler == null)
                {
                    this.m_OnlineContextStateHandler = new ChartSequenceOnlineContextStateHandler(this.m_DomainObject,
                        this.m_WorkingContext, m_OfflineDriveObjectCoreObject);
                }
            }
            else if (BusinessLogic.UChart.IsChart(m_DomainObject))
            {

                var chart = new BusinessLogic.UChart(this.m_DomainObject);
                this.m_OfflineDriveObjectCoreObject = chart.DriveObject.CoreObject;

                if (this.m_OnlineContextStateHandler == null)
                {
                    this.m_OnlineContextStateHandler = new ChartEditorOnlineContextStateHandler(
                        this.m_DomainObject,
                        this.m_WorkingContext, m_OfflineDriveObjectCoreObject);
                }
            }
        }

        /// <summary>
        /// This also checks the online state on its own, but in this specific case the eventually created
        /// Handler (which must not initiate Online callbacks), should not calbback for online events.
        ///
        /// The OnlineContextStateHandler can be the one for a chart sequence or the one for an individual chart
        /// </summary>
        private void RegisterAndEvaluateChartOnlineContextStateHandler()
        {
            // Nothing is registered while the drive object is being deleted.
            if (m_OfflineDriveObjectCoreObject.IsDeleting || m_OfflineDriveObjectCoreObject.IsDeleted)
            {
                // do nothing if we are closing the project
                return;
            }

            var driveObj = new BusinessLogic.UDriveObject(m_OfflineDriveObjectCoreObject);
            var deviceCoreObject = driveObj.Device;

            // do nothing in case of device not exist or already marked as deleted
            if (deviceCoreObject == null || deviceCoreObject.IsDeleted || deviceCoreObject.IsDeleting)
            {
                return;
            }

            var offlineDevice = new BusinessLogic.UDevice(deviceCoreObject);
            // Registers only while the device is online and not yet registered.
            // RegisterAndEvaluateOnlineContextState fires the current state immediately, so the
            // banner shows at once.
            if (offlineDevice.IsOnline(null) && !m_RegisteredForStateChange)
            {
                this.m_OnlineContextStateHandler?.RegisterAndEvaluateOnlineContextState(this
                    .OnOnlineContextStateChanged);
                m_RegisteredForStateChange = true;
            }
        }
    }
}
