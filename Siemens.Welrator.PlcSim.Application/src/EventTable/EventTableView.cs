/*
 * Hosts the event table as a grid view. SetPayload checks that the payload is an event-table core
 * object, resolves a presentation EventTable bound to it, and builds the grid with columns,
 * context menu and tooltip support. It then wires a selection provider and a command target into a
 * service map that GetService answers from. CreateViewControl returns that grid, so it yields null
 * unless SetPayload has run. Saving and restoring session state go through the grid's state
 * handler, and Dispose releases the event table and the selection provider.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.StatesHandling;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.GridSupport;
using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable
{
    [UsedImplicitly]
    public class EventTableView : AbstractViewDlc<Grid>
    {
        /// <summary>
        /// Maps service interfaces to the objects SetPayload creates; lookups match the exact
        /// requested type only, so asking for any other type returns null.
        /// </summary>
        private readonly IDictionary<Type, object> ServiceMap = new Dictionary<Type, object>();
        private Presentation.EventTable EventTable;

        private Grid Grid;
        private GridSelectionProvider SelectionProvider;
        private IBrowsableGridStateHandler StateHandler;

        private TriggerResults ResultState;

        protected override Grid CreateViewControl()
        {
            return Grid;
        }

        public override void SetPayload(object payload)
        {
            // Passed to the GridBuilder as its initialization callback, so it runs on the grid the
            // builder creates: virtual-table mode, visible row headers, and no row reordering.
            void initializeGrid(Grid grid)
            {
                grid.Body.GridViewMode = ViewMode.VirtualTable;
                grid.RowHeader.RowHeaderVisible = true;
                grid.RowHeader.AllowRowReorder = false;
            }

            // Only an ICoreObject whose object type name is exactly "EventTable" is accepted;
            // anything else, including null, throws ArgumentException before any field is
            // assigned.
            if (!(payload is ICoreObject coreObject) || coreObject.GetObjectType().Name != nameof(Presentation.EventTable))
            {
                throw new ArgumentException($"View payload must be ICoreObject and {nameof(Presentation.EventTable)}");
            }

            // A new EventTable is resolved on each call and must be bound to the core object
            // before its Rows are handed to the grid builder.
            EventTable = Ioc.Resolve<Presentation.EventTable>();
            EventTable.CoreObject = coreObject;

            // The grid is built over EventTable.Rows, with "Children" given to the browsable
            // provider and the column set from CreateColumnInfos, using this view's
            // WorkingContext.
            Grid = new GridBuilder(EventTable.Rows,
                            new Common.Presentation.BrowsableGrid.BasicBrowsableProvider(
                                "Children"),
                            CreateColumnInfos())
                   .ProvideInitializationSupport(initializeGrid)
                   .ProvideContextMenuSupport(() => new EventTableContextMenuSupport())
                   .ProvideToolTipSupport(() => new EventTableToolTipSupport())
                   .Build(WorkingContext);

            // The selection provider has to exist before EventTable.Initialize, which receives it
            // together with the grid's data.
            SelectionProvider = new GridSelectionProvider(Grid);
            ServiceMap[typeof(ILocalSelectionProvider)] = SelectionProvider;

            EventTable.Initialize(Grid.Body.GridData, SelectionProvider);

            // The command target and its clipboard helper share the same EventTable instance, plus
            // an EventTrigger resolved from the container.
            var commandTarget = new EventTableCommandTarget(
                EventTable,
                Ioc.Resolve<EventTrigger>(),
                new EventTableClipboard(WorkingContext, EventTable));

            ServiceMap[typeof(ICommandTarget)] = commandTarget;

            // Obtained only here, so the session state methods below depend on SetPayload having
            // run first.
            StateHandler = Grid.AccessService<IBrowsableGridStateHandler>();
        }

        protected override object GetService(Type serviceType)
        {
            // Unknown service types return null rather than throwing.
            if (ServiceMap != null && ServiceMap.ContainsKey(serviceType))
            {
                return ServiceMap[serviceType];
            }

            return null;
        }

        protected override object OnGetSessionState(SessionReason sessionReason)
        {
            // Returns whatever layout snapshot the grid's state handler creates.
            return StateHandler.CreateLayoutState();
        }

        protected override void OnRestoreSessionState(object session, SessionReason sessionReason)
        {
            // Only the column size, order, freeze and state parts of the saved layout are applied.
            StateHandler.ApplyLayoutState(
                session,
                BrowsableGridStates.ColumnSize |
                BrowsableGridStates.ColumnOrder |
                BrowsableGridStates.ColumnFreeze |
                BrowsableGridStates.ColumnState);
        }

        /// <summary>
        /// Base disposal runs first, then the event table and selection provider that SetPayload
        /// created are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            EventTable.Dispose();
            SelectionProvider.Dispose();
        }

        /// <summary>
        ///     Column information for creating event table grid.
        /// </summary>
        /// <returns>Column information as List.</returns>
        private IList<BrowsableGridColumnInfo> CreateColumnInfos()
        {
            // Five columns in the same order as ColumnIds.All, all reading header text from one
            // resource set; Event is the only column that draws the row hierarchy.
            return new List<BrowsableGridColumnInfo>
            {
                new BrowsableGridColumnInfo
                {
                    // Info is the only read-only column; it and Trigger use the Image display
                    // style with a header image and a tooltip resource, while the other three have
                    // no tooltip.
                    ColumnName = ColumnIds.InfoColumn,
                    ColumnWidth = 24,
                    DisplayStyle = ColumnDisplayStyle.Image,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.EventTable.Resources",
                    ResourceId = nameof(Resources.ColumnHeader_InfoText),
                    LeftSideImage = new ImageResource(Resources.ColumnHeader_Info),
                    ToolTipTextResourceId = nameof(Resources.ColumnHeader_InfoText),
                    ToolTipCascadeUri = "",
                    ReadOnly = true
                },
                new BrowsableGridColumnInfo
                {
                    ColumnName = ColumnIds.EventColumn,
                    ColumnWidth = 240,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.EventTable.Resources",
                    ResourceId = nameof(Resources.ColumnHeader_Event),
                    ToolTipTextResourceId = "",
                    ToolTipCascadeUri = "",
                    ReadOnly = false,
                    DisplaysHierarchy = true,
                },
                new BrowsableGridColumnInfo
                {
                    ColumnName = ColumnIds.ParameterColumn,
                    ColumnWidth = 220,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.EventTable.Resources",
                    ResourceId = nameof(Resources.ColumnHeader_Parameter),
                    ToolTipTextResourceId = "",
                    ToolTipCascadeUri = "",
                    ReadOnly = false
                },
                new BrowsableGridColumnInfo
                {
                    ColumnName = ColumnIds.TriggerColumn,
                    ColumnWidth = 20,
                    DisplayStyle = ColumnDisplayStyle.Image,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.EventTable.Resources",
                    ResourceId = nameof(Resources.ColumnHeader_TriggerText),
                    LeftSideImage = new ImageResource(Resources.ICO_IECPL_WaTaModify),
                    ToolTipTextResourceId = nameof(Resources.ColumnHeader_TriggerText),
                    ToolTipCascadeUri = "",
                    ReadOnly = false
                },
                new BrowsableGridColumnInfo
                {
                    ColumnName = ColumnIds.CommentColumn,
                    ColumnWidth = 400,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.EventTable.Resources",
                    ResourceId = nameof(Resources.ColumnHeader_Comment),
                    ToolTipTextResourceId = "",
                    ToolTipCascadeUri = "",
                    ReadOnly = false
                }
            };
        }
    }
}
