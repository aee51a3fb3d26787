/*
 * Hosts a sequence table in a domain grid view and acts as the service provider that the grid and
 * its helper classes query. The expected order is the constructor, then Attach to store the
 * working context and editor toolbar. SetPayload then builds the grid, fills the service map,
 * creates the command target and mediator and hooks the auto-fill events, and ViewFrame is set
 * last to register for toolbar refresh. GetService answers from the service map when it holds the
 * type and otherwise asks the grid, and the undo session methods reuse the context built in
 * SetPayload.
 */
using System;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ControlCommandRouting;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Sequence.Adapters;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BusinessLogic;
using System.ComponentModel;
using Siemens.Welrator.PlcSim.Application.SequenceTable.Clipboard;
using Siemens.Welrator.PlcSim.Application.SequenceTable.CommandTargets;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.Views
{
    [UsedImplicitly]
    internal class SequenceTableView : IDlc, Automation.FrameApplication.IView, IServiceProvider, IDisposable, IViewSessionState
    {
        /// <summary>
        /// Handles all incoming commands from a control (e.g. command enabling, command invocation)
        /// </summary>
        private ControlCommandMediator CommandMediator;

        private bool Disposed;

        /// <summary>
        /// For handling of standard commands like Copy, Cut, Paste or Undo
        /// </summary>
        private SequenceCommandTarget SequenceCommandTarget;

        /// <summary>
        /// Holds a reference to some kind of Interface; key is the reference type
        /// 
        /// Used to by <see cref="SequenceGrid" /> to pass references on to other controlling classes.
        /// </summary>
        private Dictionary<Type, object> ServiceMap;

        /// <summary>
        /// This is the sequence table core object passed to SetPayload, and every table-level
        /// service is looked up from it.
        /// </summary>
        private ICoreObject Table;

        private EditorToolbar EditorToolbar;
        private IViewFrame _ViewFrame;
        /// <summary>
        /// This holds the registration from EditorToolbar.RegisterForRefresh, which is disposed
        /// when ViewFrame is cleared and in Dispose.
        /// </summary>
        private IDisposable RefreshRegistration;

        private Automation.UI.Controls.Grid.Grid PeGrid;
        private readonly GridUndoSession GridUndo;
        private GridUndoSession.Context UndoSessionContext;
        private readonly ApplicationToolbar AppToolbar;

        /// <summary>
        /// This is the table's playback controller, which is also published in the service map.
        /// </summary>
        private PlaybackController Playback;

        /// <summary>
        /// Sets things in order. Must be called before <see cref="Attach"/>
        /// </summary>
        public SequenceTableView()
        {
            // Both services are resolved at construction, so the undo session and application
            // toolbar exist before Attach.
            this.GridUndo = Ioc.Resolve<GridUndoSession>();
            this.AppToolbar = Ioc.Resolve<ApplicationToolbar>();
        }

        #region Grid

        /// <summary>
        /// The domain grid that data is connected to
        /// </summary>
        public Automation.DomainServices.DomainGrid.DomainGrid Grid { get; private set; }

        #endregion Grid

        #region Dlc

        /// <summary>
        /// Attaches to working context
        /// </summary>
        /// <param name="workingContext">working context to attach to</param>
        /// <returns>success</returns>
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            AppToolbar.Refresh();
            // EditorToolbar is set only here, so ViewFrame must not be given a non-null value
            // before Attach.
            EditorToolbar = Ioc.Resolve<EditorToolbar>();
            return true;
        }

        /// <summary>
        /// Could be yes, no or maybe
        /// </summary>
        public PreDetachResults CanUnload
        {
            get { return PreDetachResults.Allow; }
        }

        public string ClassName
        {
            get { return GetType().ToString(); }
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            // Cloning is not offered, and null is returned for any working context.
            return null;
        }

        public void Detach()
        {
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public IWorkingContext WorkingContext { get; private set; }

        #endregion Dlc

        #region IView

        /// <summary>
        /// Determines whether the view can be closed.
        /// </summary>
        public bool CanClose()
        {
            return true;
        }

        public void Close()
        {
            // The application toolbar is refreshed after Dispose so that it reflects the closed
            // view.
            this.Dispose();
            AppToolbar.Refresh();
        }

        public Control Control { get; private set; }


        public void SetDomainLogic(IViewDomainLogic domainLogic)
        {
        }

        /// <summary>
        /// Registers the service map that other classes use to access services defined
        /// by this view. This needs to be done, so that all necessary services are known,
        /// before the grid is created.
        /// </summary>
        private void InitializeServices()
        {
            // IDlc and IView both resolve to this view, and the later entries add table-level
            // services.
            ServiceMap = new Dictionary<Type, object>
            {
                {typeof (IDlc), this},
                {typeof (IView), this},
            };

            Playback = (Table.GetBl<PlaybackController>("PlcSim.Sequence.PlaybackController"));

            var synchronizer = Table.GetDlc<ISynchronizeInvoke>("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
            var runningIconProxy = new RunningIconProxy(Table, synchronizer, this.Playback);
            // The step arrow is cleared as soon as the proxy is made, so a newly opened view shows
            // no running step.
            runningIconProxy.ClearStepArrow();

            ServiceMap[typeof(PlaybackController)] = this.Playback;
            ServiceMap[typeof(ISynchronizeInvoke)] = synchronizer;
            ServiceMap[typeof(IClipboardService)] = Table.GetDlc<IClipboardService>("Siemens.Automation.CommonServices.ClipboardService.Clipboard");
            ServiceMap[typeof(RunningIconProxy)] = runningIconProxy;
            ServiceMap[typeof(SequenceInfoDisplayer)] = new SequenceInfoDisplayer(WorkingContext);
            ServiceMap[typeof(ICoreObject)] = this.Table;
            // GetService sends ILocalSelectionProvider to the grid without looking in the service
            // map, so this lookup works while the map is still being filled, provided Grid already
            // exists.
            ServiceMap[typeof(SequenceClipboard)] = new SequenceClipboard(WorkingContext, this.GetService<ILocalSelectionProvider>());
            ServiceMap[typeof(SequenceInfoDisplayer)] = new SequenceInfoDisplayer(WorkingContext);
            ServiceMap[typeof(IWorkingContext)] = WorkingContext;
            ServiceMap[typeof(SequenceTimeFormatBl)] = SequenceTimeFormatBl.GetBl(this.Table);
            ServiceMap[typeof(SequenceInfoDisplayer)] = new SequenceInfoDisplayer(WorkingContext);
            ServiceMap[typeof(TimeFormatSelector)] = new TimeFormatSelector(this.Table);
            ServiceMap[typeof(TimeFormatAdapter)] = TimeFormatAdapter.GetBl(this.Table);
            ServiceMap[typeof(AutomaticTimeIncrement)] = AutomaticTimeIncrement.GetBl(this.Table);
        }

        private Automation.UI.Controls.Grid.Grid GetPeGrid()
        {
            return this.GetService<IGrid>() as Automation.UI.Controls.Grid.Grid;
        }


        /// <summary>
        /// The order matters here. The grid must exist before InitializeServices asks it for a
        /// selection provider, and the service map must be filled before the command target is
        /// created from this view. Control must also be the grid's control for the undo context's
        /// cast to IGrid.
        /// </summary>
        public void SetPayload(object payload)
        {
            //assign local data object
            Table = (ICoreObject)payload;

            Grid = new Automation.DomainServices.DomainGrid.DomainGrid();
            var control = CreateAndInitializeGrid(this.Grid, Table, WorkingContext);
            Control = control;
            InitializeServices();

            this.SequenceCommandTarget = new SequenceCommandTarget(this);
            
            this.CommandMediator = new ControlCommandMediator(control, WorkingContext, SequenceCommandTarget);
            // The mediator is registered as ICommandTarget after InitializeServices has run, so
            // later lookups of ICommandTarget find it.
            ServiceMap[typeof(ICommandTarget)] = this.CommandMediator;

            this.InitPeGrid();

            var sequenceRows = DomainGrid.SequenceRows.GetBl(Table);
            UndoSessionContext = new GridUndoSession.Context((IGrid) Control, sequenceRows, Grid);
        }

        private void InitPeGrid()
        {
            Ioc.Resolve<GridService>();
            // IGrid is not in the service map, so this lookup falls through to the domain grid.
            // The result is null when the service returned is not a Grid.
            this.PeGrid = this.GetPeGrid();
            if (this.PeGrid is not null)
            {
                this.PeGrid.Body.AutoFillOut.AutoFilloutChangeEvent += this.AutoFillOut_AutoFilloutChangeEvent;
            }
        }

        private void AutoFillOut_AutoFilloutChangeEvent(object sender, AutoFillOutEventArgs e)
        {
            // Each auto-fill change stores the current number of auto-fill rows on the GridService
            // resolved from the container.
            Ioc.Resolve<GridService>().NbOfAutoFillRows = e.NumberOfAutoFillRows;
        }

        public IViewFrame ViewFrame
        {
            get => _ViewFrame;

            set
            {
                _ViewFrame = value;
                // Clearing the view frame drops the toolbar refresh registration, and a non-null
                // frame registers a refresh through a ViewBlock around it.
                if (value is null)
                {
                    RefreshRegistration?.Dispose();
                    return;
                }

                RefreshRegistration = EditorToolbar.RegisterForRefresh(new ViewBlock(value));
            }
        }
        #endregion IView

        #region IDisposable

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Not finalizable.")]
        public void Dispose()
        {
            GC.SuppressFinalize(this);

            // The Disposed flag makes repeated calls do nothing, including Close after Dispose.
            if (this.Disposed)
            {
                return;
            }

            this.Disposed = true;

            RefreshRegistration?.Dispose();
            // Unload from dlc manager before removing all other references
            this.WorkingContext?.DlcManager.Unload(this);

            if (this.Grid is not null)
            {
                // The grid is closed only while its view frame is still open, and the auto-fill
                // handler is detached before the grid is disposed.
                if (this.Grid.ViewFrame is not null && !this.Grid.ViewFrame.IsClosed)
                {
                    Grid.Close();
                }

                if (this.PeGrid is not null)
                {
                    this.PeGrid.Body.AutoFillOut.AutoFilloutChangeEvent -= this.AutoFillOut_AutoFilloutChangeEvent;
                }

                Grid.DisposeGrid();
            }

            // The command objects and the control are disposed after the grid, and each is skipped
            // when SetPayload never created it.
            this.CommandMediator?.Dispose();
            this.SequenceCommandTarget?.Dispose();

            Control?.Dispose();
        }

        #endregion IDisposable

        #region IServiceProvider

        /// <summary>
        /// This casts the untyped result, so a service of another type throws InvalidCastException
        /// and a missing reference-type service comes back as null.
        /// </summary>
        public T GetService<T>()
        {
            return (T) GetService(typeof (T));
        }

        /// <param name="serviceType">
        /// If view services have been initialized, services defined by view are
        /// retrieved from the service map. Otherwise, services are derived from
        /// the grid object.
        /// </param>
        /// <returns>requested service</returns>
        public virtual object GetService(Type serviceType)
        {
            if (serviceType == typeof (ILocalSelectionProvider))
            {
                // The selection provider always comes from the grid, even if the service map holds
                // an entry for it.
                return Grid.GetService(typeof(ILocalSelectionProvider));
            }

            if (ServiceMap is not null && ServiceMap.ContainsKey(serviceType))
            {
                return ServiceMap[serviceType];
            }

            // Types that are not in the map, such as IGrid, are answered by the domain grid.
            return Grid.GetService(serviceType);
        }

        #endregion IServiceProvider

        private static SpeedySplitter CreateSpeedySplitter()
        {
            return new SpeedySplitter
            {
                Dock = DockStyle.Bottom,
            };
        }
        private static Control CreateAndInitializeGrid(Automation.DomainServices.DomainGrid.IDomainGrid grid,
            ICoreObject table,
            IWorkingContext workingContext)
        {
            // The grid layout is read from a fixed configuration file under the platform meta
            // directory, and a file the grid rejects throws InvalidDataException naming the path.
            var configurationFile = Path.Combine(PlatformEnvironment.MetaDirectory, @"DomainGrid\PLCSIM-SequenceTable-DomainGrid.xml");
            if(!grid.ConfigureGrid(configurationFile))
            {
                throw new InvalidDataException(
                                $"{configurationFile} is not a valid grid configuration file.");
                    }

            grid.SetWorkingContext(workingContext);
            grid.SetContextObject(table);
            grid.CreateGrid(null);
            // The grid is registered under its table in SequenceGridControls.DomainGrids once it
            // has been created, before its control is taken.
            SequenceGridControls.DomainGrids.Add(table, grid);

            var control = grid.GetBaseControl();
            control.Dock = DockStyle.Fill;


            grid.DoOperation();
            
            return control;
        }

        public object GetSession(SessionReason sessionReason)
        {
            // Both session methods use the UndoSessionContext built in SetPayload, so SetPayload
            // must have run before either is called.
            return GridUndo.CreateSession(UndoSessionContext);
        }

        public void RestoreSession(object session, SessionReason sessionReason)
        {
            GridUndo.RestoreSession(UndoSessionContext, session, sessionReason, ViewFrame);
        }
    }
}
