/*
 * Shortcuts that preconfigure cell builders for common cell kinds. Each returns the builder rather
 * than a cell, so callers can still add a change handler or replace a creator before calling
 * Build. Painter and editor creators make a new instance on every call.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public static class StandardGridCellFactory
    {
        public static StandardGridCell.Builder StringCell(string rowId, string columnId, IPropertyAdapter adapter)
        {
            return StandardGridCell.GetBuilder(rowId, columnId)
                .WithPropertyAdapter(adapter)
                .WithPainterCreator(() => new StringCellPainter())
                .WithEditorCreator(() => new StringCellEditor());
        }

        /// <summary>
        /// Uses the same string painter and editor as StringCell.
        /// </summary>
        public static StandardGridCell.Builder IntegerCell(string rowId, string columnId, IPropertyAdapter adapter)
        {
            return StandardGridCell.GetBuilder(rowId, columnId)
                .WithPropertyAdapter(adapter)
                .WithPainterCreator(() => new StringCellPainter())
                .WithEditorCreator(() => new StringCellEditor());
        }

        /// <summary>
        /// No editor creator is set, so the default that returns null remains.
        /// </summary>
        public static StandardGridCell.Builder CheckBoxCell(string rowId, string columnId, IPropertyAdapter adapter)
        {
            return StandardGridCell.GetBuilder(rowId, columnId)
                .WithPropertyAdapter(adapter)
                .WithPainterCreator(() => new CheckBoxCellPainter());
        }

        public static StandardGridCell.Builder ComboBoxCell(string rowId, string columnId, IPropertyAdapter adapter)
        {
            return StandardGridCell.GetBuilder(rowId, columnId)
                .WithPropertyAdapter(adapter)
                .WithPainterCreator(() => new ComboBoxCellPainter())
                .WithEditorCreator(() => new ComboBoxCellEditor());
        }

        /// <summary>
        /// The read-only adapter is named from the ids, so row "R1" and column "Name" give
        /// "R1.Name"; the value defaults to null.
        /// </summary>
        public static StandardGridCell.Builder ReadOnlyCell(string rowId, string columnId, string value = null)
        {
            return StandardGridCell.GetBuilder(rowId, columnId)
                .WithPropertyAdapter(StandardPropertyAdapterFactory.ReadOnly(rowId + "." + columnId, value).Build())
                .WithPainterCreator(() => new ReadOnlyCellPainter());
        }
    }
}
