using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid.Support
{
    /// <summary>
    /// The grid's columns, in the order given. Cells bring their own painters and editors, so the columns have none.
    /// </summary>
    internal class ColumnSupport : IColumnSupport
    {
        public ColumnSupport(IEnumerable<BrowsableGridColumnInfo> columnInfos)
        {
            ColumnInfos = columnInfos.ToList();
        }

        public IList<BrowsableGridColumnInfo> ColumnInfos { get; }
        public IBrowsingSorter DefaultSorter => null;
        public CellEditor CreateEditor(BrowsableGridColumnInfo columnInfo) => null;
        public CellPainter CreatePainter(BrowsableGridColumnInfo columnInfo) => null;
    }

    /// <summary>
    /// View data with one column per column id, whose cells are the rows' properties of that name.
    /// </summary>
    internal class CustomViewDataSupport : AbstractCustomViewDataSupport
    {
        private readonly IEnumerable<string> ColumnIds;

        public CustomViewDataSupport(IEnumerable<string> columnIds)
        {
            ColumnIds = columnIds;
        }

        protected override IViewData OnCreate(IColumnSupport columnSupport, IBrowsingSupport browsingSupport)
        {
            var columns = ColumnIds.ToList();
            var known = columnSupport.ColumnInfos.Where(info => columns.Contains(info.ColumnName)).ToList();
            return StandardViewDataFactory.Create(new ColumnSupport(known), browsingSupport, null);
        }
    }

    /// <summary>The adapters of a row's cells by column id: the grid takes a cell's adapter from its row's properties.</summary>
    internal class GridRowCells : IPropertyContainer
    {
        private readonly IGridRow Row;

        public GridRowCells(IGridRow row)
        {
            Row = row;
        }

        public event EventHandler ObjectChanged { add { } remove { } }
        public IList<string> Properties => new string[0];
        public IPropertyAdapter this[string name] => Row.GetCell(name)?.PropertyAdapter;
    }

    /// <summary>
    /// Lays the grid out once it is created.
    /// </summary>
    internal class InitializationSupport : IInitializationSupport
    {
        private readonly Action<Grid> Initialize;

        public InitializationSupport(Action<Grid> initialize)
        {
            Initialize = initialize;
        }

        public void SetLayout(Grid grid) => Initialize(grid);
    }
}
