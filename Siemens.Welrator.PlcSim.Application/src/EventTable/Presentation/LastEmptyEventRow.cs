/*
 * Represents the trailing placeholder row of the event table. Its event column is a combo box for
 * picking the type of a new event, and all other columns are read-only. When the user picks a
 * type, the combo box is reset to its prompt and the chosen type is raised through
 * EventTypeSelected, so a listener can create the real event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.Controls;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class LastEmptyEventRow : BrowsableGridRow
    {
        /// <summary>
        /// Raised with the picked event type, after the combo box has already been reset to None.
        /// </summary>
        public event Action<EventRow.EventOneofCase> EventTypeSelected;

        private readonly Dictionary<EventRow.EventOneofCase, MultiLanguageString> EventTypeStringMappings;
        private readonly System.ComponentModel.TypeConverter.StandardValuesCollection EventTypeStandardValues;
        private readonly IGridCell[] Cells;
        private readonly IPropertyAdapter EventTypeAdapter;

        private EventRow.EventOneofCase CurrentEventType;

        public override IGridCell GetCell(string columnId)
        {
            // Searches the cells linearly by column id and returns null for an unknown column.
            return Cells.FirstOrDefault(cell => cell.ColumnId == columnId);
        }

        private void OnEventTypeChanged(object sender, PropertyAdapterUpdateEventArgs args)
        {
            if (!(sender is IPropertyAdapter propertyAdapter))
            {
                return;
            }
            var eventType = (EventRow.EventOneofCase)propertyAdapter.PropertyValue;
            // Picking the type that is already current raises nothing.
            if (eventType == CurrentEventType)
                return;

            // Reset the property adapter so that it still shows <click here to add a new event>
            propertyAdapter.PropertyValue = EventRow.EventOneofCase.None;

            EventTypeSelected?.Invoke(eventType);
        }

        private IGridCell[] CreateCells()
        {
            // The painter and editor are passed as factories rather than instances. The painter
            // uses the add-row colors, and the editor draws its text in black.
            Func<CellPainter> painterCreator = () => new ComboBoxCellPainter { BackColor = Colors.AddCellBackColor, ForeColor = Colors.AddCellForeColor };
            Func<CellEditor> editorCreator = () => new TextColorComboBoxCellEditor(System.Drawing.Color.Black);

            var eventCell = StandardGridCellFactory.ComboBoxCell(RowId, "EventTable.EventColumn", EventTypeAdapter)
                .WithPainterCreator(painterCreator)
                .WithEditorCreator(editorCreator)
                .Build();

            // Five cells, in the order info, event, parameter, trigger and comment. Every cell
            // except the event cell is read-only, so nothing else can be entered in the
            // placeholder row.
            return new IGridCell[]
            {
                StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.InfoColumn").Build(), // Info
                eventCell,
                StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.ParameterColumn").Build(),
                StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.TriggerColumn").Build(),
                StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.CommentColumn").Build()

            };
        }
    }
}
