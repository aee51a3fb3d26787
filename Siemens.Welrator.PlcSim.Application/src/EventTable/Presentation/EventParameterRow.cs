/*
 * Builds a grid row for one named event parameter through a nested Builder. The row holds
 * read-only info, event and trigger cells, an editable comment cell, and one parameter cell whose
 * kind (string, check box, integer or combo box) the builder chooses. Builder methods set the
 * comment adapter, the parameter cell, change handlers and the clipboard service on the row. Build
 * then creates the remaining cells, so the comment adapter must be set before Build. Value changes
 * of the parameter cell are forwarded as RowValueChanged with the column id, row id and new value,
 * and Dispose releases the property adapters of the cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using CellId = System.String;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class EventParameterRow : BrowsableGridRow, IDisposable
    {
        /// <summary>
        /// Keyed by column id; holds every cell except the parameter cell, which GetCell answers
        /// separately.
        /// </summary>
        private readonly IDictionary<CellId, IGridCell> Cells = new Dictionary<CellId, IGridCell>();
        private readonly MultiLanguageString ParameterText;
        /// <summary>
        /// Read only when CreateCells builds the comment cell, so assigning it after Build does not
        /// reach that cell.
        /// </summary>
        private IPropertyAdapter CommentAdapter;
        private IGridCell _ParameterCell;

        /// <summary>
        /// Raised only for value changes of the parameter cell, since that is the only cell whose
        /// ValueChanged is subscribed.
        /// </summary>
        public event Action<IGridRow, RowValueChangedEventArgs> RowValueChanged;

        private EventParameterRow(string rowId, MultiLanguageString parameterText, IGridRow parent)
            : base(rowId, parent)
        {
            ParameterText = parameterText;
        }


        protected IGridCell ParameterCell
        {
            get { return _ParameterCell; }
            // Setting the cell subscribes to its ValueChanged, which is how parameter edits
            // surface as RowValueChanged.
            set
            {
                _ParameterCell = value;
                _ParameterCell.ValueChanged += OnCellValueChanged;
            }
        }


        public override IGridCell GetCell(CellId columnId)
        {
            // The parameter column is served from ParameterCell, not the dictionary; an unknown
            // column id gives null.
            if (columnId == "EventTable.ParameterColumn") return ParameterCell;
            return Cells.ContainsKey(columnId) ? Cells[columnId] : null;
        }


        private void OnCellValueChanged(IGridCell sender, object value)
        {
            RowValueChanged?.Invoke(this, new RowValueChangedEventArgs(sender.ColumnId, RowId, value));
        }


        /// <summary>
        /// Called from Builder.Build; a second call would throw because Dictionary.Add rejects keys
        /// already present.
        /// </summary>
        private void CreateCells()
        {
            Cells.Add("EventTable.InfoColumn", CreateReadOnlyCell(RowId, "EventTable.InfoColumn"));
            Cells.Add("EventTable.EventColumn",
                CreateReadOnlyCell(RowId, "EventTable.EventColumn", ParameterText, Resources.ICO_PE_DeviceBracketLV1));
            Cells.Add("EventTable.TriggerColumn", CreateReadOnlyCell(RowId, "EventTable.TriggerColumn"));
            var commentCell = StandardGridCellFactory.StringCell(RowId, "EventTable.CommentColumn", CommentAdapter).Build();
            Cells.Add("EventTable.CommentColumn", commentCell);
        }


        /// <summary>
        /// The adapter id joins row and column, e.g. "Row1.EventTable.InfoColumn"; text and icon
        /// stay null for the empty info and trigger cells.
        /// </summary>
        private IGridCell CreateReadOnlyCell(string rowId, string columnId, MultiLanguageString text = null, Icon icon = null)
        {
            var cell = StandardGridCell.GetBuilder(rowId, columnId)
                .WithPropertyAdapter(new ReadOnlyPropertyAdapter($"{rowId}.{columnId}", text))
                .WithPainterCreator(() => new ReadOnlyCellPainter(icon))
                .Build();
            return cell;
        }


        public void Dispose()
        {
            // The parameter cell is appended to the dictionary cells so its adapter is disposed as
            // well; adapters that are not IDisposable are skipped.
            var cells = Cells.Values.Concat(new[] { ParameterCell });
            foreach (var cell in cells)
            {
                (cell.PropertyAdapter as IDisposable)?.Dispose();
            }
        }


        public static Builder GetBuilder(string rowId, MultiLanguageString parameterText, IGridRow parent)
        {
            return new Builder(rowId, parameterText, parent);
        }


        /// <summary>
        /// The builder creates the row at once; each method changes that same row and returns the
        /// builder for chaining, and Build returns the row itself.
        /// </summary>
        public class Builder
        {
            private readonly EventParameterRow Row;

            internal Builder(string rowId, MultiLanguageString parameterText, IGridRow parent)
            {
                Row = new EventParameterRow(rowId, parameterText, parent);
            }

            public Builder WithCommentAdapter(IPropertyAdapter commentAdapter)
            {
                Row.CommentAdapter = commentAdapter;
                return this;
            }

            public Builder WithParameter(IGridCell cell)
            {
                Row.ParameterCell = cell;
                return this;
            }

            /// <summary>
            /// These four helpers differ only in the cell kind; each puts its cell in the parameter
            /// column and goes through WithParameter so change forwarding is wired.
            /// </summary>
            public Builder WithStringParameter(IPropertyAdapter adapter)
            {
                return WithParameter(StandardGridCellFactory.StringCell(Row.RowId, "EventTable.ParameterColumn", adapter).Build());
            }

            public Builder WithBooleanParameter(IPropertyAdapter adapter)
            {
                return WithParameter(StandardGridCellFactory.CheckBoxCell(Row.RowId, "EventTable.ParameterColumn", adapter).Build());
            }

            public Builder WithIntegerParameter(IPropertyAdapter adapter)
            {
                return WithParameter(StandardGridCellFactory.IntegerCell(Row.RowId, "EventTable.ParameterColumn", adapter).Build());
            }

            public Builder WithEnumParameter(IPropertyAdapter adapter)
            {
                return WithParameter(StandardGridCellFactory.ComboBoxCell(Row.RowId, "EventTable.ParameterColumn", adapter).Build());
            }

            /// <summary>
            /// Handlers added here get the row and event args carrying the column id, row id and
            /// new value.
            /// </summary>
            public Builder WithChangeHandler(Action<IGridRow, RowValueChangedEventArgs> handler)
            {
                Row.RowValueChanged += handler;
                return this;
            }

            public Builder AsClipboardSource(IClipboardSource clipboardSource)
            {
                Row.AddService(clipboardSource);
                return this;
            }

            public EventParameterRow Build()
            {
                Row.CreateCells();
                return Row;
            }
        }
    }
}
