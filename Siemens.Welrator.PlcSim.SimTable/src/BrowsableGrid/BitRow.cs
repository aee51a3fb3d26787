/*
 * Builds one grid row for a core object: a fixed set of cells, each binding a sim-table column to
 * an adapter over that object, plus monitor-bit cells served by a MonitorBitCellProvider. The
 * cells are created once in the constructor. GetCell sends every column id with the monitor-bit
 * prefix to the provider and looks all other ids up in the fixed array.
 */
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters;

namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
    internal class BitRow :
        BrowsableGridRow
    {
        private readonly ICoreObject CoreObject;
        private readonly IGridCell[] Cells;
        private readonly MonitorBitCellProvider MonitorBitCells;

        public BitRow(ICoreObject coreObject, IGridRow parent) : base("BitRow", parent)
        {
            // Must be assigned before CreateCells runs, because each adapter lookup in CreateCells
            // reads CoreObject.
            CoreObject = coreObject;
            MonitorBitCells = new MonitorBitCellProvider(RowId, coreObject);
            Cells = CreateCells();
        }
        
        public override IGridCell GetCell(string columnId)
        {
            // The prefix test runs first, so an id beginning with the monitor-bit prefix never
            // reaches the fixed cells.
            if(columnId.StartsWith("SimTable.MonitorBitColumn"))
                return MonitorBitCells.GetCell(columnId);
            // This is an exact, case-sensitive match, and an unknown column id yields null.
            return Cells.FirstOrDefault(c => c.ColumnId == columnId);
        }

        private IGridCell[] CreateCells()
        {
            // The status cell has a painter but no property adapter. The comment cell's adapter
            // comes from the standard factory keyed by its column id, not from CoreObject. The
            // modify warning is drawn with an image painter.
            return new[]
            {
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.StatusColumn")
                    .WithPainterCreator(() => new ReadOnlyCellPainter(null))
                    .Build(),
                
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.NameColumn")
                    .WithPropertyAdapter(NameAdapter.GetBl(CoreObject)).Build(),
                
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.AddressColumn")
                    .WithPropertyAdapter(AddressAdapter.GetBl(CoreObject)).Build(),
                
                StandardGridCellFactory.ComboBoxCell(RowId, "SimTable.FormatColumn", FormatAdapter.GetBl(CoreObject)).Build(),
                
                StandardGridCellFactory.StringCell(RowId, "SimTable.ValueColumn", MonitorAdapter.GetBl(CoreObject))
                    .Build(),
                
                StandardGridCellFactory.StringCell(RowId, "SimTable.ModifyValueColumn", ModifyAdapter.GetBl(CoreObject))
                    .Build(),
                
                StandardGridCellFactory.CheckBoxCell(RowId, "SimTable.ModifyEnabledColumn",
                    ModifyEnabledAdapter.GetBl(CoreObject)).Build(),
                
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.ModifyWarningColumn")
                    .WithPropertyAdapter(ModifyWarningAdapter.GetBl(CoreObject))
                    .WithPainterCreator(() => new ImageCellPainter()).Build(),

                StandardGridCellFactory.StringCell(RowId, "SimTable.CommentColumn", 
                    StandardPropertyAdapterFactory.String("SimTable.CommentColumn").Build())
                    .Build(),
            };
        }
    }
}
