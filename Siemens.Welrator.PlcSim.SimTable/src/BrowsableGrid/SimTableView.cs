/*
 * Hosts a simulation-table editor inside the frame application's view system. SetPayload accepts
 * only a core object whose type is named "SimTable", builds a browsable grid over its rows, and
 * puts the grid above a splitter and a details panel in one container control, which
 * CreateViewControl later returns. While building the grid it creates a selection provider and a
 * command target and stores them in a per-view service map that GetService checks before the base
 * class. The grid's state handler is kept so the session-state overrides can save and restore the
 * layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Errors;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.StatesHandling;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.SimTable.GridSupport;
using Siemens.Welrator.PlcSim.SimTable.Views;

namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
	[UsedImplicitly]
	public class SimTableView : AbstractViewDlc<Control>
	{
		public SimTableView()
		{
		}

		/// <summary>
		/// Filled by CreateGrid with two entries, keyed by ILocalSelectionProvider and
		/// ICommandTarget; until SetPayload runs it is empty, so every lookup falls through to the
		/// base class.
		/// </summary>
		readonly IDictionary<Type, object> ServiceMap = new Dictionary<Type, object>();

		/// <summary>
		/// Assigned in CreateGrid and shared by the grid builder's support factories, the command
		/// target, the clipboard and the details host.
		/// </summary>
		SimTableGrid SimTable;
		/// <summary>
		/// Stays null until SetPayload runs, so SetPayload must run before CreateViewControl or the
		/// view gets no control.
		/// </summary>
		private Control EditorControl;
		/// <summary>
		/// Set only by CreateGrid; both session-state overrides dereference it, so they need
		/// SetPayload to have run first.
		/// </summary>
		private IBrowsableGridStateHandler StateHandler;

		protected override Control CreateViewControl()
		{
			return EditorControl;
		}

		public override void SetPayload(object payload)
		{
			// A payload that is not an ICoreObject becomes null here, so it fails the same check
			// as a core object of any other type.
			ICoreObject simTableCoreObject = payload as ICoreObject;
			if (simTableCoreObject == null || simTableCoreObject.GetObjectType().Name != "SimTable")
				throw new ArgumentException("View payload must be ICoreObject and SimTable");

			// Must come before the details host is built, because CreateGrid is what assigns the
			// SimTable field that the host receives.
			var grid = CreateGrid(simTableCoreObject);

			EditorControl = new Siemens.Automation.UI.Controls.UserControl();
			// WinForms docks controls from the last added to the first. The details host docks at
			// the very bottom, the splitter docks just above it, and the grid fills what is left.
			// Changing the order of these three Add calls changes that layout.
			EditorControl.Controls.Add(grid);
			EditorControl.Controls.Add(new SpeedySplitter { Style = SplitterStyle.ThreeD, Dock = DockStyle.Bottom, MinimumPosition = 0, MaximumPosition = 100, IsTwoStopPosition = true });
			EditorControl.Controls.Add(new SimTableDetailsViewHost(SimTable) { Dock = DockStyle.Bottom });
		}

		private Grid CreateGrid(ICoreObject simTableCoreObject)
		{
			// Passed to the builder as a callback and applied to the grid it builds. It turns on
			// edit mode and a 25-pixel row header, and lets users reorder columns.
			void initializeGrid(Grid g)
			{
				g.Body.GridViewMode = ViewMode.Edit;
				g.RowHeader.RowHeaderVisible = true;
				g.RowHeader.GridLayout.ColumnWidth = 25;
				g.ColumnHeader.AllowColumnReorder = true;
			}

			// The SimTableGrid row model must exist before the builder, because the builder takes
			// its Rows and the auto-fill factory captures it.
			SimTable = new SimTableGrid(simTableCoreObject, Ioc.Resolve<ObjectFrameTransaction>());
			// The support objects are passed as factory lambdas, so each one is created by the
			// builder, not here. Auto-fill also resolves an AddressAndTagParser from the
			// container.
			var grid = new GridBuilder(SimTable.Rows, new ConditionalArrowDisplayBrowsableProvider("children"), CreateColumnInfos())
				.ProvideInitializationSupport(initializeGrid)
				.ProvideAutoFillSupport(() => new SimTableAutoFillSupport(SimTable, Ioc.Resolve<AddressAndTagParser>()))
				.ProvideContextMenuSupport(() => new SimTableContextMenuSupport())
				.ProvideToolTipSupport(() => new SimTableToolTipSupport())
				.Build(WorkingContext);

			grid.Dock = DockStyle.Fill;

			// The same provider instance is published as a view service and given to
			// SimTable.Initialize, so the outside world and the row model see one selection.
			var selectionProvider = new GridSelectionProvider(grid);
			ServiceMap[typeof(ILocalSelectionProvider)] = selectionProvider;

			// Needs the built grid's body data, so it can only run after Build.
			SimTable.Initialize(grid.Body.GridData, selectionProvider);

			// Loads the synchronizer by its type name through the DLC manager. The cast throws if
			// the loaded object does not implement ISynchronizeInvoke.
			var threadSynchronizer = (ISynchronizeInvoke)WorkingContext.DlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
			var simTableClipboard = new GridClipboard<SimTableGridRow>(WorkingContext, SimTable);
			// The command target receives this view, the clipboard and the core object, and is
			// published under ICommandTarget so the frame routes commands to it through
			// GetService.
			ServiceMap[typeof(ICommandTarget)] = new SimTableCommandTarget(SimTable, threadSynchronizer, WorkingContext, this, simTableClipboard, simTableCoreObject);
			StateHandler = grid.AccessService<IBrowsableGridStateHandler>();

			return grid;
		}

		/// <summary>
		/// Service types registered in ServiceMap take precedence over the base implementation. Any
		/// other type, or any lookup before SetPayload, goes to the base.
		/// </summary>
		protected override object GetService(Type serviceType)
		{
			if (ServiceMap != null && ServiceMap.ContainsKey(serviceType))
				return ServiceMap[serviceType];

			return base.GetService(serviceType);
		}

		/// <summary>
		/// The layout state comes from the grid's state handler and is returned as an opaque object
		/// for the frame to store.
		/// </summary>
		protected override object OnGetSessionState(SessionReason sessionReason) => StateHandler.CreateLayoutState();

		/// <summary>
		/// Restores the saved layout together with sort order and filter, combined as flags in one
		/// call.
		/// </summary>
		protected override void OnRestoreSessionState(object session, SessionReason sessionReason) => StateHandler.ApplyLayoutState(session, BrowsableGridStates.Layout | BrowsableGridStates.SortOrder | BrowsableGridStates.Filter);


		/// <summary>
		/// The list order sets the grid's default column order. A new list is built on each call,
		/// and CreateGrid calls it once per payload.
		/// </summary>
		private IList<BrowsableGridColumnInfo> CreateColumnInfos() => new List<BrowsableGridColumnInfo>
		{
			new BrowsableGridColumnInfo
			{
				// The status column and the modify-warning column are the only read-only ones.
				// Both use a blank header text with a fixed 25-pixel width. The eight monitor-bit
				// columns run from 7 down to 0, each 18 pixels wide, and share the group
				// "MonitorBitColumnGroup". Only bit 7 carries header and tooltip resources. The
				// modify-enabled and modify-warning columns form a second group.
				ColumnName = "SimTable.StatusColumn",
				ColumnWidth = 25,
				DisplayStyle = ColumnDisplayStyle.ForceDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.BlankString),
				ToolTipTextResourceId = nameof(Resource.StatusHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = true
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.NameColumn",
				ColumnWidth = 125,
				DisplayStyle = ColumnDisplayStyle.NameAndDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.NameHeader),
				ToolTipTextResourceId = nameof(Resource.NameHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false,
				DisplaysHierarchy = true
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.AddressColumn",
				ColumnWidth = 60,
				DisplayStyle = ColumnDisplayStyle.NameAndDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.AddressHeader),
				ToolTipTextResourceId = nameof(Resource.AddressHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false,
				AllowAutoFillout = true
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.FormatColumn",
				ColumnWidth = 110,
				DisplayStyle = ColumnDisplayStyle.NameAndDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.FormatHeader),
				ToolTipTextResourceId = nameof(Resource.FormatHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false,
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.ValueColumn",
				ColumnWidth = 165,
				DisplayStyle = ColumnDisplayStyle.NameAndDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.ValueHeader),
				ToolTipTextResourceId = nameof(Resource.ValueHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn7",
				ColumnWidth = 18,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.GraphicalValueHeader),
				ToolTipTextResourceId = nameof(Resource.GraphicalValueHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn6",
				ColumnWidth = 18,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn5",
				ColumnWidth = 18,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn4",
				ColumnWidth = 18,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn3",
				ColumnWidth = 18,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn2",
				ColumnWidth = 18,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn1",
				ColumnWidth = 18,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.MonitorBitColumn0",
				ColumnWidth = 18,
				ReadOnly = false,
				ColumnGroupIdentifier = "MonitorBitColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.ModifyValueColumn",
				ColumnWidth = 110,
				DisplayStyle = ColumnDisplayStyle.NameAndDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.ModifyValueHeader),
				ToolTipTextResourceId = nameof(Resource.ModifyValueHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.ModifyEnabledColumn",
				ColumnWidth = 25,
				DisplayStyle = ColumnDisplayStyle.ForceDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.BlankString),
				LeftSideImage = new ImageResource(Resource.ICO_IECPL_WaTaModify),
				ToolTipTextResourceId = nameof(Resource.ModifyEnabledHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false,
				ColumnGroupIdentifier = "ModifyColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.ModifyWarningColumn",
				ColumnWidth = 25,
				DisplayStyle = ColumnDisplayStyle.ForceDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.BlankString),
				ReadOnly = true,
				ColumnGroupIdentifier = "ModifyColumnGroup"
			},
			new BrowsableGridColumnInfo
			{
				ColumnName = "SimTable.CommentColumn",
				ColumnWidth = 250,
				DisplayStyle = ColumnDisplayStyle.NameAndDescription,
				ResourceAssemblyName = "Siemens.Welrator.PlcSim.SimTable",
				ResourceName = "Siemens.Welrator.PlcSim.SimTable.Resource",
				ResourceId = nameof(Resource.CommentHeader),
				ToolTipTextResourceId = nameof(Resource.CommentHeaderToolTip),
				ToolTipCascadeUri = CommonToolTips.HeaderToolTipCascadeUri,
				ReadOnly = false
			}
		};
	}
}
