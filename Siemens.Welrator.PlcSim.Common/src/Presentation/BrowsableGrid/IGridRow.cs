using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    /// <summary>
    /// A row of a browsable grid: its id, its place in the row tree and a cell per column.
    /// </summary>
    public interface IGridRow : IBrowsable, IServiceProvider
    {
        string RowId { get; }

        IGridRow Parent { get; }

        IEnumerable<IGridRow> Children { get; }

        IGridCell GetCell(string columnId);
    }

    /// <summary>
    /// A cell of a grid row: the property it shows and how it is painted and edited.
    /// </summary>
    public interface IGridCell
    {
        string RowId { get; }

        string ColumnId { get; }

        IPropertyAdapter PropertyAdapter { get; }

        Func<CellPainter> PainterCreator { get; }

        Func<CellEditor> EditorCreator { get; }

        event Action<IGridCell, object> ValueChanged;
    }
}
