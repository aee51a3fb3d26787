/*
 * Builds the grid rows of the event table. An EventGridRow binds one event record through
 * IEventDataAccess and keeps its five cells and its child rows in step with the selected event
 * type. Whenever the EventTypeAdapter reports a change, it asks the factory for a new parameter
 * container, rebuilds the cells, refills the child collection and raises EventTypeChanged. A row
 * with no event set gets placeholder cells where only the event combo box is styled and editable.
 * ModuleStateParameterRow is a child row for diagnostic error interrupts: it shows the three
 * module-state flags as one summary text, and its three boolean child rows refresh that text
 * whenever one of them changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.Controls;
using Siemens.Automation.CommonServices.ClipboardService;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    #region Local Classes
    /// <summary>
    /// Represents a row in the grid's diagnostic error interrupt submenu. This row
    /// displays the module state booleans in the parameter column as comma-separated string.
    /// Additionally, it holds submenu rows for each module state so that the module states
    /// can be edited.
    /// </summary>
    internal class ModuleStateParameterRow : BrowsableGridRow
    {
        #region Declarations

        /// <summary>
        /// The localized texts are loaded once per row. ErrorText and the two maintenance texts
        /// serve both as labels of the child rows and as parts of the summary string.
        /// </summary>
        private readonly MultiLanguageString ParameterName = Common.MultiLanguage.Load(() => Resources.ModuleStateParameterName);
        private readonly MultiLanguageString OkText = Common.MultiLanguage.Load(() => Resources.OkText);
        private readonly MultiLanguageString ErrorText = Common.MultiLanguage.Load(() => Resources.ErrorText);
        private readonly MultiLanguageString MaintenanceDemandedText = Common.MultiLanguage.Load(() => Resources.MaintenanceDemandedText);
        private readonly MultiLanguageString MaintenanceRequiredText = Common.MultiLanguage.Load(() => Resources.MaintenanceRequiredText);

        /// <summary>
        /// The cells are built once in the constructor and looked up by column id in GetCell.
        /// </summary>
        private readonly IGridCell[] Cells;
        /// <summary>
        /// The three module-state child rows are built once; GetRelatedObjects wraps this same
        /// array on every call.
        /// </summary>
        private readonly IGridRow[] ChildRows;

        private readonly DiagnosticErrorInterrupt Model;
        private readonly IEventDataAccess DataAccess;

        #endregion

        #region Construction and Destruction

        public ModuleStateParameterRow(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess, IGridRow parent)
            : base("EventTable.DiagnosticErrorInterrupt.ModuleStateRow", parent)
        {
            Model = model;
            DataAccess = dataAccess;

            // The clipboard source is taken from the core object's services and registered on this
            // row; CreateChildRows resolves it again and hands it to each child row.
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));
            AddService(clipboardSource);

            // Both builders read Model and DataAccess, so they must run after those fields are
            // assigned.
            Cells = CreateCells();
            ChildRows = CreateChildRows();
        }
        #endregion Construction and Destruction

        #region Public methods

        public override IGridCell GetCell(string columnId)
        {
            // Returns null for a column id that has no cell.
            return Cells.FirstOrDefault(c => c.ColumnId == columnId);
        }

        public override IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
            IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is checked, case-insensitively; an empty array or any
            // other name falls through to the base implementation.
            if (relationNames.Length > 0)
            {
                var name = relationNames.First().ToLowerInvariant();
                if (name == "children")
                {
                    return new BrowsableCollection(ChildRows);
                }
            }

            return base.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Registered as the change handler of all three child rows, so toggling any flag refreshes
        /// the summary in the parameter column.
        /// </summary>
        private void OnRowValueChanged(IGridRow sender, RowValueChangedEventArgs args)
        {
            SetStateDisplayString();
        }

        private void SetStateDisplayString()
        {
            // First throws if the parameter cell is missing; CreateCells always adds it.
            var cell = Cells.First(c => c.ColumnId == "EventTable.ParameterColumn");
            // The text is recomputed from the current model and written through the cell's
            // property adapter, replacing the value set when the cell was built.
            cell.PropertyAdapter.PropertyValue = GenerateStateDisplayString();
        }

        private string GenerateStateDisplayString()
        {
            // The flags are read at the moment of the call, so the text is only as current as the
            // last call to this method.
            var isError = Model.ModuleState.IsError;
            var isMainDemanded = Model.ModuleState.IsMaintenanceDemanded;
            var isMainRequired = Model.ModuleState.IsMaintenanceRequired;

            // If none of the flags is set, the OK text is returned alone.
            if (!isError && !isMainDemanded && !isMainRequired)
            {
                return OkText.ToString();
            }

            // The set flags are listed in a fixed order: error, maintenance demanded, maintenance
            // required. For example, error false, demanded true and required true gives the
            // demanded text and the required text joined by ", ".
            var sb = new System.Collections.Generic.List<string>(3);
            if (isError)
            {
                sb.Add(ErrorText.ToString());
            }

            if (isMainDemanded)
            {
                sb.Add(MaintenanceDemandedText.ToString());
            }

            if (isMainRequired)
            {
                sb.Add(MaintenanceRequiredText.ToString());
            }

            return sb.JoinStrings(", ");
        }

        /// <summary>
        /// The five cells are, in column order, info, event, parameter, trigger and comment. Only
        /// the comment cell is editable, bound to the module-state comment. The event cell shows
        /// the parameter name with an icon. The parameter cell starts with the summary for the
        /// current flags.
        /// </summary>
        private IGridCell[] CreateCells()
        {
            return new IGridCell[]
            {
                StandardGridCellFactory
                    .ReadOnlyCell(RowId, "EventTable.InfoColumn", string.Empty)
                    .Build(),
                StandardGridCellFactory
                    .ReadOnlyCell(RowId, "EventTable.EventColumn", ParameterName.ToString())
                    .WithPainterCreator(() => new ReadOnlyCellPainter(Resources.ICO_PE_DeviceBracketLV1))
                    .Build(),
                StandardGridCellFactory
                    .ReadOnlyCell(RowId, "EventTable.ParameterColumn", GenerateStateDisplayString())
                    .Build(),
                StandardGridCellFactory
                    .ReadOnlyCell(RowId, "EventTable.TriggerColumn", string.Empty)
                    .Build(),
                StandardGridCellFactory
                    .StringCell(RowId, "EventTable.CommentColumn", new DiagModuleStateCommentAdapter(Model, DataAccess))
                    .Build()
            };
        }

        /// <summary>
        /// Each child row binds one boolean of Model.ModuleState and its own comment adapter. All
        /// three share OnRowValueChanged and the clipboard source, and this row is their parent.
        /// </summary>
        private IGridRow[] CreateChildRows()
        {
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));

            var errorRow = EventParameterRow.GetBuilder("EventTable.DiagnosticErrorInterrupt.ModuleState.ErrorRow", ErrorText, this)
                .WithBooleanParameter(new DiagModuleStateIsErrorAdapter(Model.ModuleState, DataAccess))
                .WithCommentAdapter(new DiagModuleStateErrorCommentAdapter(Model.ModuleState, DataAccess))
                .WithChangeHandler(OnRowValueChanged)
                .AsClipboardSource(clipboardSource)
                .Build();

            var mainDemandedRow = EventParameterRow.GetBuilder("EventTable.DiagnosticErrorInterrupt.ModuleState.MaintenanceDemandedRow",
                    MaintenanceDemandedText, this)
                .WithBooleanParameter(new DiagModuleStateIsMaintenanceDemandedAdapter(Model.ModuleState, DataAccess))
                .WithCommentAdapter(new DiagModuleStateMaintenanceDemandedCommentAdapter(Model.ModuleState, DataAccess))
                .WithChangeHandler(OnRowValueChanged)
                .AsClipboardSource(clipboardSource)
                .Build();

            var mainRequiredRow = EventParameterRow.GetBuilder("EventTable.DiagnosticErrorInterrupt.ModuleState.MaintenanceRequiredRow",
                    MaintenanceRequiredText, this)
                .WithBooleanParameter(new DiagModuleStateIsMaintenanceRequiredAdapter(Model.ModuleState, DataAccess))
                .WithCommentAdapter(new DiagModuleStateMaintenanceRequiredCommentAdapter(Model.ModuleState, DataAccess))
                .WithChangeHandler(OnRowValueChanged)
                .AsClipboardSource(clipboardSource)
                .Build();

            return new IGridRow[] {errorRow, mainDemandedRow, mainRequiredRow};
        }

        #endregion Private methods
    }

    /// <summary>
    /// Represents a row in the grid.
    /// </summary>
    internal class EventGridRow : BrowsableGridRow, IDisposable
    {
        #region Declarations

        /// <summary>
        /// One collection instance lives for the whole row. UpdateEventType clears and refills it
        /// in place, so a reference handed out by GetRelatedObjects still shows the current
        /// children.
        /// </summary>
        private readonly StandardBrowsableCollection ChildRows;
        
        private readonly EventPresentationFactory EventFactory;

        /// <summary>
        /// Handles mapping of events to a customized list for data binding
        /// and mapping of new values to the corresponding event ids.
        /// </summary>
        private readonly EventTypeAdapter EventTypeAdapter;

        /// <summary>
        /// Passed to the InfoAdapter of the info cell each time the cells are rebuilt.
        /// </summary>
        private readonly TriggerResults TriggerResults;

        /// <summary>
        /// This field is not readonly because the cell set is replaced whenever the event type
        /// changes.
        /// </summary>
        private IGridCell[] Cells;

        /// <summary>
        /// The parameter container for the current event type. It may be null, and it is disposed
        /// before it is replaced.
        /// </summary>
        private IEventParameters EventParameters;

        /// <summary>
        /// One adapter serves the row's whole lifetime; each cell rebuild wraps it around the laddr
        /// adapter of the current event kind.
        /// </summary>
        private readonly ParameterCellAdapter ParameterCellAdapter;

        #endregion

        #region Construction and Destruction

        public EventGridRow(IEventDataAccess dataAccess, EventPresentationFactory eventFactory, TriggerResults triggerResults, IClipboardSource clipboardSource, ParameterCellAdapter paramAdap) : base("EventTable.EventRow")
        {
            // This is assigned first because IsEmptyRow and CreateEventRowCells read it.
            DataAcess = dataAccess;
            EventFactory = eventFactory;
            TriggerResults = triggerResults;
            ParameterCellAdapter = paramAdap;
            ParameterCellAdapter.SetRowIdentifier(this);

            Cells = new IGridCell[0];
            ChildRows = new StandardBrowsableCollection();

            AddService(clipboardSource);

            EventTypeAdapter = new EventTypeAdapter(dataAccess);
            // Any property change of the event-type adapter rebuilds the parameters, cells and
            // child rows.
            EventTypeAdapter.PropertyChanged += (_, __) => UpdateEventType();

            Cells = CreateEventRowCells();

            // Fills EventParameters and the child rows for the initial event type.
            // EventTypeChanged is raised here too, but no outside handler can be attached yet
            // during construction.
            UpdateEventType();
        }

        public IEventDataAccess DataAcess { get; }

        /// <summary>
        /// A row counts as empty when the event oneof holds no case; such a row gets the
        /// placeholder cells.
        /// </summary>
        public bool IsEmptyRow => DataAcess.EventRow.EventCase == EventRow.EventOneofCase.None;

        /// <summary>
        /// The display text of the selected event type, as produced by the adapter's type
        /// converter.
        /// </summary>
        public MultiLanguageString EventTypeText => (MultiLanguageString)EventTypeAdapter.TypeConverter.ConvertToString(EventTypeAdapter.PropertyValue);

        public override IGridCell GetCell(string columnId)
        {
            return Cells.FirstOrDefault(c => c.ColumnId == columnId);
        }

        public override IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
            IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames.Length > 0)
            {
                var name = relationNames.First().ToLowerInvariant();
                if (name == "children")
                {
                    // The live collection is returned rather than a copy, so later Add and Remove
                    // calls reach the grid.
                    return ChildRows;
                }
            }

            return base.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }

        /// <summary>
        /// Raised at the end of each UpdateEventType, after the cells and child rows match the new
        /// type.
        /// </summary>
        public event Action<EventGridRow> EventTypeChanged;

        public bool IsTriggerChecked()
        {
            // The trigger flag is read straight from the event record, the same value the trigger
            // cell's adapter binds.
            return DataAcess.EventRow.IsTriggerChecked;
        }

        #endregion Construction and Destruction

        #region Private methods

        private void UpdateEventType()
        {
            // The old container is disposed before the new one is created; on the first call it is
            // still null.
            EventParameters?.Dispose();
            // The factory result may be null, in which case the row ends up with no children.
            EventParameters = EventFactory.CreateEventContainer(DataAcess, this);
            // The cells are rebuilt because the layout (empty or full) and the laddr adapter both
            // depend on the event case.
            Cells = CreateEventRowCells();

            ClearChildRows();
            if (EventParameters != null)
            {
                foreach (var row in EventParameters.Parameters)
                {
                    ChildRows.Add(row);
                }
            }

            EventTypeChanged?.Invoke(this);
        }

        private void ClearChildRows()
        {
            // Items are removed from the last index down to zero, so each index i stays valid
            // while the count shrinks.
            for (var i = ChildRows.Count - 1; i >= 0; i--)
            {
                ChildRows.Remove(ChildRows[i]);
            }
        }

        private IGridCell[] CreateEventRowCells()
        {
            // An empty row gets the placeholder layout; the code below assumes an event case is
            // set.
            if (IsEmptyRow)
            {
                return CreateEmptyRowCells();
            }

            var infoAdapter = new InfoAdapter(DataAcess.CoreObject, TriggerResults);
            var infoColumn = StandardGridCellFactory
                .ReadOnlyCell(RowId, "EventTable.InfoColumn")
                .WithPropertyAdapter(infoAdapter)
                .WithPainterCreator(() => new ImageCellPainter())
                .Build();

            var eventColumn = StandardGridCellFactory
                .ComboBoxCell(RowId, "EventTable.EventColumn", EventTypeAdapter)
                .Build();

            // The None case cannot reach this point, because empty rows returned earlier.
            // Re-wrapping the shared adapter makes the parameter cell show the logical address of
            // the current event kind.
            var laddrAdapter = GetLaddrAdapter();
            ParameterCellAdapter.Wrap(laddrAdapter);
            var parameterColumn = StandardGridCellFactory
                .ReadOnlyCell(RowId, "EventTable.ParameterColumn")
                .WithPropertyAdapter(ParameterCellAdapter)
                .Build();

            // The trigger cell uses a check-box painter bound to the record's trigger flag. The
            // comment cell that follows is an editable string bound to the row's comment.
            var triggerColumn = StandardGridCell.GetBuilder(RowId, "EventTable.TriggerColumn")
                .WithPropertyAdapter(new IsTriggerCheckedAdapter(DataAcess))
                .WithPainterCreator(() => new CheckBoxCellPainter())
                .Build();

            var commentColumn = StandardGridCell.GetBuilder(RowId, "EventTable.CommentColumn")
                .WithPropertyAdapter(new EventRowCommentAdapter(DataAcess))
                .WithPainterCreator(() => new StringCellPainter())
                .WithEditorCreator(() => new StringCellEditor())
                .Build();


            return new IGridCell[]
            {
                infoColumn,
                eventColumn,
                parameterColumn,
                triggerColumn,
                commentColumn
            };
        }

        /// <summary>
        /// Maps the oneof case to its logical-address adapter. None yields null, and any case not
        /// listed throws ArgumentOutOfRangeException.
        /// </summary>
        private IPropertyAdapter GetLaddrAdapter()
        {
            switch (DataAcess.EventRow.EventCase)
            {
                case EventRow.EventOneofCase.None:
                    return null;

                case EventRow.EventOneofCase.PullOrPlugEvent:
                    return new PullOrPlugLaddrAdapter(DataAcess.EventRow, DataAcess);

                case EventRow.EventOneofCase.RackOrStationFaultEvent:
                    return new RackOrStationFaultLaddrAdapter(DataAcess.EventRow, DataAcess);

                case EventRow.EventOneofCase.HardwareInterrupt:
                    return new HardwareInterruptLaddrAdapter(DataAcess.EventRow, DataAcess);

                case EventRow.EventOneofCase.DiagnosticErrorInterrupt:
                    return new DiagnosticErrorInterruptLaddrAdapter(DataAcess.EventRow, DataAcess);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// In the placeholder layout only the event combo box is usable. It is painted in the
        /// add-cell colors and bound to EventTypeAdapter, so when that adapter reports a change,
        /// UpdateEventType replaces these cells with the full set.
        /// </summary>
        private IGridCell[] CreateEmptyRowCells()
        {
            Func<CellPainter> creator = () =>
            {
                var result = new ComboBoxCellPainter
                {
                    BackColor = Colors.AddCellBackColor,
                    ForeColor = Colors.AddCellForeColor
                };

                return result;
            };

            // While a type is being picked, the editor shows black text; otherwise the painter's
            // add-cell foreground color is shown.
            Func<CellEditor> editorCreator = () => new TextColorComboBoxCellEditor(System.Drawing.Color.Black);

            var eventColumn = StandardGridCellFactory
                .ComboBoxCell(RowId, "EventTable.EventColumn", EventTypeAdapter)
                .WithPainterCreator(creator)
                .WithEditorCreator(editorCreator)
                .Build();

            var infoColumn = StandardGridCellFactory
                .ReadOnlyCell(RowId, "EventTable.InfoColumn")
                .Build();

            var parameterColumn = StandardGridCellFactory
                .ReadOnlyCell(RowId, "EventTable.ParameterColumn")
                .Build();

            var triggerColumn = StandardGridCellFactory
                .ReadOnlyCell(RowId, "EventTable.TriggerColumn")
                .Build();

            var commentColumn = StandardGridCellFactory
                .ReadOnlyCell(RowId, "EventTable.CommentColumn")
                .Build();

            // The columns keep the same order as in the full layout.
            return new IGridCell[] {infoColumn, eventColumn, parameterColumn, triggerColumn, commentColumn};
        }

        /// <summary>
        /// Disposes the type adapter, the current parameter container, the data access and the
        /// shared parameter adapter. The child rows are not disposed one by one here; they come
        /// from EventParameters.
        /// </summary>
        public void Dispose()
        {
            EventTypeAdapter?.Dispose();
            EventParameters?.Dispose();
            DataAcess?.Dispose();
            ParameterCellAdapter?.Dispose();
        }

        #endregion Private methods
    }
    #endregion Local Classes
}
