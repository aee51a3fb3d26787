using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ControlCommandRouting;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.SimTable.Views;
using Siemens.Welrator.PlcSim.VariableService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls.Grid;
using WindowManager = Siemens.Automation.FrameApplication.WindowManager;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    /// <summary>View for the SimTable DomainGrid.</summary>
    [UsedImplicitly]
    public class SimTableView : IView, IServiceProvider, WindowManager.IViewSessionState, IDlc
    {
        /// <summary>Local selection provider of the internal grid</summary>
        private ILocalSelectionProvider LocalSelectionProvider;

        /// <summary>Is default grid control closed.</summary>
        private bool Closed;

        /// <summary>Service map of all locally provided services.</summary>
        private Dictionary<Type, object> ServiceMap;

        /// <summary>
        /// Filled in SetPayload and published there as the ICommandTarget service, so command
        /// routing reaches every target added to it.
        /// </summary>
        private readonly CommandTargetAggregator CommandTargets = new CommandTargetAggregator();
        private readonly GridUndoSession GridUndo;
        private GridUndoSession.Context UndoSessionContext;
        private SimTableCommandTarget SimTableCommandTarget;
        private readonly ApplicationToolbar AppToolbar;
        private ProcessValueWriter ProcessValueWriter;

        /// <summary>
        /// The undo session, toolbar and value writer come from the container once per view
        /// instance.
        /// </summary>
        public SimTableView()
        {
            GridUndo = Ioc.Resolve<GridUndoSession>();
            AppToolbar = Ioc.Resolve<ApplicationToolbar>();
            ProcessValueWriter = Ioc.Resolve<ProcessValueWriter>();
        }

        /// <summary>Gets the Default-Grid</summary>
        public Siemens.Automation.DomainServices.DomainGrid.DomainGrid Grid { get; private set; }

        /// <summary>Releases resources.</summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Not finalizable.")]
        public void Detach()
        {
            // Close runs before the toolbar refresh, so the refresh sees the view already closed.
            Close();
            AppToolbar.Refresh();
        }

        /// <summary>Called if this dlc should open a view.</summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>If false, this dlc will not contain any view anymore.</returns>
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            AppToolbar.Refresh();
            return true;
        }

        /// <summary>Called by the working context if the view should be opened.</summary>
        public void PostAttach()
        {
        }

        /// <summary>Called by the working context if the dlc is about to be detached.</summary>
        public void PreDetach()
        {
        }

        /// <summary>Clone a DLC.</summary>
        /// <param name="workingContext">The working context for cloning.</param>
        /// <returns>The cloned DLC.</returns>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        /// <summary>Checks if the view can be closed.</summary>
        public PreDetachResults CanUnload => PreDetachResults.Allowed;

        /// <summary>
        /// Returns the view's class name. Used to identify the view factory DLC
        /// of a view. We use the view's fully qualified name as we don't have
        /// any particular class name.
        /// </summary>
        public string ClassName => GetType().FullName;

        /// <summary>
        /// The working context in which the DLC is contained. Can be null if
        /// CreateView is called across working contexts.
        /// </summary>
        public IWorkingContext WorkingContext { get; private set; }

        /// <summary>Control to display in view.</summary>
        public System.Windows.Forms.Control Control { get; private set; }

        /// <summary>
        /// Query whether closing a view is chargeable.
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            return true;
        }

        /// <summary>Close the View.</summary>
        public void Close()
        {
            // Close may be called from both Detach and the framework. The flag is set before
            // anything is disposed, so a second call returns at once.
            if (Closed)
            {
                return;
            }

            Closed = true;

            if (Grid != null)
            {
                // The grid is closed only while its frame is still open. DisposeGrid runs in every
                // case.
                if (Grid.ViewFrame != null && !Grid.ViewFrame.IsClosed)
                {
                    Grid.Close();
                }
                Grid.DisposeGrid();
            }

            SimTableCommandTarget?.Dispose();
            Control?.Dispose();
        }

        /// <summary>
        /// Set the domain specific view logic to this control. Used to determine which object in the
        /// view calls the loadDocument method.
        /// If not called, the first TextBox is taken.
        /// </summary>
        /// <param name="domainLogic">Data logic object.</param>
        public void SetDomainLogic(IViewDomainLogic domainLogic)
        {
        }

        /// <summary>Sets the data object and initial state information for this view.</summary>
        /// <param name="payload">Data object for this view.</param>
        public void SetPayload(object payload)
        {
            // The payload must be an ICoreObject; anything else throws InvalidCastException here.
            ICoreObject simTable = (ICoreObject)payload;

            // The grid must be built before the details host is created, because
            // CreateAndInitializeGrid sets the LocalSelectionProvider that the host receives.
            Grid = new Siemens.Automation.DomainServices.DomainGrid.DomainGrid();
            System.Windows.Forms.Control internalControl = CreateAndInitializeGrid(Grid, simTable, WorkingContext);
            Control = new Siemens.Automation.UI.Controls.UserControl();
            Control.Controls.Add(internalControl);
            // Add order sets the docking. The details host, added last, takes the bottom edge. The
            // splitter sits above it, and the grid fills the rest.
            Control.Controls.Add(new SpeedySplitter { Style = SplitterStyle.TopBottomSingleArrow, Dock = DockStyle.Bottom, MinimumPosition = 0, MaximumPosition = 100, IsTwoStopPosition = true });
            Control.Controls.Add(new SimTableDetailsViewHost_DomainGrid(LocalSelectionProvider, simTable) { Dock = DockStyle.Bottom });

            ServiceMap = new Dictionary<Type, object>
            {
                { typeof(IDlc), this },
                { typeof(IView), this }
            };

            // WorkingContext is set in Attach, so Attach must run before SetPayload, or this line
            // throws.
            var workingContext = WorkingContext;
            var synchronizer = (ISynchronizeInvoke)workingContext.DlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
            SimTableCommandTarget = new SimTableCommandTarget(simTable, synchronizer, WorkingContext, this);

            CommandTargets.Add(new ControlCommandMediator(Control, WorkingContext, null));
            CommandTargets.Add(SimTableCommandTarget);
            ServiceMap[typeof(ICommandTarget)] = CommandTargets;

            SimTableGrid bl = SimTableGrid.GetBl(simTable);
            // Built last because it needs both the grid control and the table's business logic.
            // GetSession and RestoreSession depend on it, so they must not run before SetPayload.
            UndoSessionContext = new GridUndoSession.Context((IGrid)internalControl, bl, Grid);
        }
        /// <summary>
        /// Gets or sets the view frame to which the view was attached or to null
        /// if not attached.
        /// </summary>
        public IViewFrame ViewFrame { get; set; }

        /// <summary>Asks for services.</summary>
        /// <param name="serviceType">The service to be requested.</param>
        /// <returns>Interface to the requested service, or null if not found.</returns>
        public object GetService(Type serviceType)
        {
            // Locally mapped services win. Anything else is forwarded to the grid, which assumes
            // SetPayload has already created it.
            if (ServiceMap != null && ServiceMap.ContainsKey(serviceType))
            {
                return ServiceMap[serviceType];
            }
            // Routing without awareness of local services
            return Grid.GetService(serviceType);
        }

        /// <inheritdoc />
        public object GetSession(WindowManager.SessionReason sessionReason)
        {
            return GridUndo.CreateSession(UndoSessionContext);
        }

        /// <inheritdoc />
        public void RestoreSession(object session, WindowManager.SessionReason sessionReason)
        {
            GridUndo.RestoreSession(UndoSessionContext, session, sessionReason, ViewFrame);
        }

        private System.Windows.Forms.Control CreateAndInitializeGrid(IDomainGrid grid, ICoreObject table, IWorkingContext workingContext)
        {
            // The configuration file is always taken from the meta directory. A file the grid
            // rejects throws InvalidDataException instead of leaving a half-built view.
            var gridCfgPath = Path.Combine(PlatformEnvironment.MetaDirectory, "DomainGrid\\PLCSim-DomainGrid-SimTable.xml");

            if (!grid.ConfigureGrid(gridCfgPath))
            {
                throw new InvalidDataException($"{gridCfgPath} is not a valid grid configuration file.");
            }

            grid.SetWorkingContext(workingContext);
            grid.SetContextObject(table);
            grid.CreateGrid(null);

            SimTableGridControls.Dictionary.Add(table, grid);

            System.Windows.Forms.Control control = grid.GetBaseControl();

            control.Dock = DockStyle.Fill;

            grid.DoOperation();

            // The result is null if the grid does not offer a local selection provider, and that
            // null is handed on to the details host.
            LocalSelectionProvider = (grid as IServiceProvider).GetService(typeof(ILocalSelectionProvider)) as ILocalSelectionProvider;

            return control;
        }
    }
}
