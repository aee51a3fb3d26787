/*
 * Hosts the run sequence grid for one chart. SetPayload must come first: it keeps the browsable,
 * makes it the primary selection and builds the BrowsableGridEnvironment from the chart's drive
 * object. CreateViewControl then builds the grid through the generic browser and a
 * SequenceGridSupportFactory, and fills the environment with grid, frame and factory, which
 * ChartSequenceGridUpdateManager needs to rebuild the grid. Going online or offline and culture
 * changes reload the grid; closing the frame tears down listeners once, and Detach disposes what
 * CreateViewControl created.
 */
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic;
using Siemens.Welrator.ES.Interfaces;
using SelectionMode = Siemens.Automation.UI.Controls.Grid.SelectionMode;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.UI
{
    internal class SequenceView : AbstractViewDlc<Grid>
    {
        #region Local Variables

        private IGenericBrowser m_GenericBrowser;
        /// <summary>
        /// Created in the constructor; its primary selection is set by SetPayload.
        /// </summary>
        private readonly LocalSelectionProvider m_LocalSelectionProvider;
        private IBrowsable m_Resource;
        private Grid m_SequenceGrid;
        private SequenceGridSupportFactory m_SupportFactory;
        private OnlineStateChangeListener m_OnlineStateChangeListener;
        private BrowsableGridEnvironment m_Environment;
        private VisibleRuntimeGroupParameterManager m_VisibleRuntimeGroupParameter;
        private readonly ITipInfoProvider m_TipInfoProvider;
        private OnlineContextBannerManager m_OnlineContextBannerManager;

        private bool m_IsFrameViewClosing = false;

        #endregion

        #region Cstor

        public SequenceView()
        {
            m_LocalSelectionProvider = new LocalSelectionProvider();

            m_TipInfoProvider = TipInfoProviderFactory.Create();
        }

        #endregion

        // PERMANENT: DOMAIN-SPECIFIC
        #region Public Methods

        public override void SetPayload(object payload)
        {
            m_Resource = payload as IBrowsable;
            // Throws when the payload is not a browsable.
            if (m_Resource == null)
            {
                throw new System.ArgumentException(
                    string.Format("View {0} expected to be of type '{1}'.", "payload",
                        typeof(IBrowsable)));
            }
            m_LocalSelectionProvider.PrimarySelection = m_Resource;

            // The environment is built around the drive object's core object, not around the chart
            // itself.
            var containerRuntimeGroupUDc = new UChartContainer((Utilities.MapToDomainObject(m_Resource)));
            var resource = containerRuntimeGroupUDc.DriveObject.CoreObject;
            m_Environment = new BrowsableGridEnvironment(WorkingContext, resource)
                            {
                                SequenceView = this
                            };
        }

        public override void Detach()
        {
            // Null-conditional because OnClosing sets m_Environment to null, which may happen
            // before Detach.
            m_Environment?.OnlineContextGridUpdateManager?.Dispose();
            m_OnlineContextBannerManager?.Dispose();
            // These two calls require CreateViewControl to have run.
            m_SupportFactory.Dispose();
            m_SequenceGrid.Dispose();
            base.Detach();
        }

        #endregion

        #region ViewDlc

        // PERMANENT: GENERIC VARIATION POINT
        protected override Grid CreateViewControl()
        {
            m_GenericBrowser =
                (IGenericBrowser)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser");
            m_GenericBrowser.InitBrowser("DccChartSequenceView");

            var sfcDo = Utilities.MapToDomainObject(m_Resource);

            m_SupportFactory = new SequenceGridSupportFactory(m_Environment,
                this,
                m_GenericBrowser,
                (IBrowsable)sfcDo);

            var supports = Supports.SupportRowFactory |
                           Supports.SupportCellFactory |
                           Supports.SupportCellFontFactory |
                           Supports.SupportCellUpdate;

            // Data binding is added only when the working context may request changes.
            if (DccPrivilegeChecker.MayRequestChange(WorkingContext))
            {
                supports |= Supports.DataBinding;
            }

            m_SequenceGrid = BrowsableGridCreator.CreateGrid(WorkingContext, m_SupportFactory, supports);
            EnableRowDraggingOnRowHeader();
            m_SequenceGrid.SelectionMode = SelectionMode.ScrollOffsetBack;

            // Grid, frame and support factory are set before the update manager is created below,
            // since its UpdateGrid returns early without them.
            m_Environment.AssociatedGrid = m_SequenceGrid;

            m_Environment.ViewFrame = ViewFrame;
            m_Environment.ViewFrame.Closing += OnClosing;

            m_OnlineStateChangeListener = new OnlineStateChangeListener(m_Environment);
            m_OnlineStateChangeListener.RegisterForOnline();

            // Marks the editor online at once if the device is already online when the view opens.
            if (m_Environment.IsOnline)
            {
                ViewFrame.GetService<IEditorFrame>().EditorState = EditorState.Online;
            }

            m_Environment.SupportFactory = m_SupportFactory;

            m_VisibleRuntimeGroupParameter = new VisibleRuntimeGroupParameterManager(m_Environment);

            ViewFrame.FrameControl.HelpRequested += FrameControlOnHelpRequested;

            m_OnlineContextBannerManager =
                new OnlineContextBannerManager(WorkingContext, m_Resource, ViewFrame);
            // Created last, once the environment is fully wired; its constructor throws unless
            // m_Resource is a chart container.
            m_Environment.OnlineContextGridUpdateManager = new ChartSequenceGridUpdateManager(m_Resource,
                m_Environment);

            return m_SequenceGrid;
        }

        #endregion

        #region Event Handling

        #region FrameEvents

        protected override void OnUICultureChanged()
        {
            ReloadGrid();
            base.OnUICultureChanged();
        }

        internal void GoOnline()
        {
            ReloadGrid();
        }

        internal void GoOffline()
        {
            ReloadGrid();
        }

        #endregion

        #region PrivateMethods

        private void ReloadGrid()
        {
            // Refreshes the grid first, then the runtime group parameter visibility.
            m_SequenceGrid.Refresh();
            m_VisibleRuntimeGroupParameter.Refresh();
        }

        private void EnableRowDraggingOnRowHeader()
        {
            m_SequenceGrid.RowHeader.RowHeaderVisible = true;
            // Shows the row header while leaving row reordering by drag switched off.
            m_SequenceGrid.RowHeader.AllowRowReorder = false;
        }

        private void FrameControlOnHelpRequested(object sender, HelpEventArgs helpEventArgs)
        {
            // Opens a fixed help topic; setting Handled keeps the default help from running as
            // well.
            m_TipInfoProvider.ShowLinkFromHelpTopic("oh-hlp:CTSDRBausteintooltips/2105616");
            helpEventArgs.Handled = true;
        }

        /// <summary>
        /// Because of the AlterView, multiple frames will be opened.
        /// The listener and Event must be disabled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs once; later Closing calls from further frames skip it because the listener and
            // environment are already released.
            if (!m_IsFrameViewClosing)
            {
                ViewFrame.FrameControl.HelpRequested -= FrameControlOnHelpRequested;
                m_OnlineStateChangeListener.UnRegisterForOnline();
                m_OnlineStateChangeListener = null;
                m_Environment.CloseView();
                m_Environment = null;
                m_VisibleRuntimeGroupParameter = null;
                m_IsFrameViewClosing = true;
            }
        }
        #endregion

        #endregion
    }
}
