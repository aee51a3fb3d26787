// Stand-in for the engineering platform's grid control (Siemens.Automation.UI.Controls.Grid, outside host): an in-memory
// grid model (rows, columns, cells, selection) on a plain WinForms control; it draws nothing of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;

namespace Siemens.Automation.UI.Controls.Grid
{
    public partial interface IGridStructure
    {
        IGrid Body { get; }
        IGridColumnHeader ColumnHeader { get; }
        IGridRowHeader RowHeader { get; }
    }

    public partial interface IGridStockLayout
    {
        ViewMode GridViewMode { get; set; }
        GridLayout GridLayout { get; }
    }

    public partial interface IGrid : IGridStockLayout
    {
        Control BaseControl { get; }
        IViewData GridData { get; set; }
        IRowAccess Rows { get; }
        IColumnAccess Columns { get; }
        IColumnAccess VisibleColumns { get; }
        CellAccess Cells { get; }
        GridSelectionManager SelectionManager { get; }
        object ReferenceCellRowIdentifier { get; }
        string ReferenceCellColumnIdentifier { get; }
        GridScrollManager ScrollManager { get; }
        bool EditCell(string columnIdentifier, object rowIdentifier, EditModes editMode);
        Siemens.Automation.Basics.Cell ReferenceCell { get; }
        GridToolTipManager ToolTipManager { get; }
        GridAutoFillOut AutoFillOut { get; }
        event EventHandler VerticallyRebuiltEvent;
        Siemens.Automation.Basics.Cell HitTest(Point clientPoint);
        Column AddColumn(CellPainter painter, CellEditor editor, string columnIdentifier, object tag);
        void BeginUpdate();
        void EndUpdate();
        void Rebuild();
        void ClearVisibleRows();
        void ExpandRow(object rowIdentifier);
        void CollapseRow(object rowIdentifier);
        void ExpandAllRows();
        void CollapseAllRows();
    }

    public partial interface IGridTreeListView
    {
        void ExpandRow(object rowIdentifier);
        void CollapseRow(object rowIdentifier);
    }

    public partial interface IGridRowHeader : IGrid
    {
        bool RowHeaderVisible { get; set; }
        bool AllowRowReorder { get; set; }
    }

    public partial interface IGridColumnHeader : IGrid
    {
        bool AllowColumnReorder { get; set; }
        CaptionItemAccess CaptionItems { get; }
        event ColumnSortOrderEventHandler SortRequested;
        event EventHandler<ColumnHeaderCheckBoxClickEventArgs> ColumnHeaderCheckBoxClick;
    }

    public partial interface IRowAccess : IEnumerable
    {
        int Count { get; }
        Row this[int index] { get; }
    }

    public partial interface IColumnAccess : IEnumerable
    {
        int Count { get; }
        Column this[int index] { get; }
        Column this[string identifier] { get; }
    }

    public partial interface IAreaData
    {
        AreaDescription ContainedArea { get; }
        CellData this[string columnIdentifier, object rowIdentifier] { get; }
    }

    public partial interface IViewData
    {
        int GetRowCount();
        object RowFromIndex(int index);
        int IndexFromRow(object rowIdentifier);
        bool IsRowCollapsed(object rowIdentifier);
        void ExpandRow(object rowIdentifier);
        void CollapseRow(object rowIdentifier);
        IAreaData RetrieveAreaData(AreaDescription area);
    }

    public partial interface ICellDescriptionFactory
    {
        object CreateCellDescription(object rowIdentifier, int rowIndex);
    }

    public partial interface IRowHierarchyStateChangeEvents
    {
        event EventHandler<RowHierarchyStateChangeEventArgs> Expanded;
        event EventHandler<RowHierarchyStateChangeEventArgs> Collapsed;
    }

    public partial interface IBrowsableGridStateHandler
    {
        object CreateLayoutState();
        bool ApplyLayoutState(object layoutState, BrowsableGridStates states);
    }

    public partial interface IBrowsableGridStandardCopyHandler
    {
        bool CanCopy();
        void ProvideCopyData(object formatterCache);
    }

    public partial interface IBrowsableGridStandardPasteHandler
    {
        global::Siemens.Automation.CommonServices.CommandResult DoPaste(object command, object pasteTarget);
    }

    public partial class RowHierarchyStateChangeEventArgs
    {
        public RowHierarchyStateChangeEventArgs(object rowIdentifier) { RowIdentifier = rowIdentifier; }
        public object RowIdentifier { get; private set; }
    }

    public partial class ColumnHeaderCheckBoxClickEventArgs : EventArgs
    {
        public ColumnHeaderCheckBoxClickEventArgs(string columnIdentifier, CheckState checkBoxState)
        {
            ColumnIdentifier = columnIdentifier;
            CheckBoxState = checkBoxState;
        }
        public string ColumnIdentifier { get; private set; }
        public CheckState CheckBoxState { get; private set; }
    }

    [Flags]
    public enum CellRestrictions { None = 0, Readonly = 1, Disabled = 2 }

    public enum StockLayout { ListView, TreeView, PropertyView }

    public enum EditModes { BeginEdit, ForceBeginEdit }

    // Scrolls a grid part so that a cell is shown.
    public partial class GridScrollManager
    {
        private readonly Grid m_Grid;
        internal GridScrollManager(Grid grid) { m_Grid = grid; }

        public bool ScrollCellInView(object rowIdentifier, string columnIdentifier, bool alignTop)
        {
            return m_Grid.GetCell(columnIdentifier, rowIdentifier) != null;
        }
    }

    // Identifies an area of a grid: the columns and the rows it covers.
    public partial class AreaDescription
    {
        public static readonly string[] AllColumns = new string[0];
        public static readonly object[] AllRows = new object[0];
        public static readonly object TopRow = new object();
        public static readonly object BottomRow = new object();

        public AreaDescription(string[] columnIdentifiers, object[] rowIdentifiers)
        {
            ColumnIdentifiers = columnIdentifiers;
            RowIdentifiers = rowIdentifiers;
        }

        public string[] ColumnIdentifiers { get; private set; }
        public object[] RowIdentifiers { get; private set; }
    }

    // What a cell shows: the value, the adapter it is bound to and the object it stands for.
    public partial class CellContent
    {
        private object m_Value;

        public IPropertyAdapter PropertyAdapter { get; set; }
        public object ReferringObject { get; set; }

        public object ReadAttribute()
        {
            return m_Value;
        }

        public void WriteAttribute(object value)
        {
            m_Value = value;
        }
    }

    public partial class CellData
    {
        public CellData() { Content = new CellContent(); }
        public CellContent Content { get; set; }
        public CellPainter CellPainter { get; set; }
        public CellEditor CellEditor { get; set; }
        public CellRestrictions CellRestriction { get; set; }
    }

    public partial class Column
    {
        public Column(string identifier) { Identifier = identifier; Width = 100; AllowResize = true; }
        public string Identifier { get; private set; }
        public string Text { get; set; }
        public string DataPropertyName { get; set; }
        public int Width { get; set; }
        public int XOffset { get; set; }
        public bool AutoSize { get; set; }
        public bool AllowResize { get; set; }
        public bool AllowAutoFillout { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowCheckBoxInColumnHeader { get; set; }
        public CellPainter Painter { get; set; }
        public CellEditor Editor { get; set; }
        public object Tag { get; set; }
        private Column m_HeaderCell;
        internal Column HeaderCell { get { return m_HeaderCell ?? (m_HeaderCell = new Column(Identifier) { Painter = new ColumnHeaderPainter() }); } }
    }

    public partial class Row
    {
        public Row(object identifier) { Identifier = identifier; }
        public object Identifier { get; private set; }
        public int YOffset { get; set; }
        public int Height { get; set; }
    }

    public partial class GridLayout
    {
        public int ColumnWidth { get; set; }
        public int RowHeight { get; set; }
        public bool ShowColumnGroupSeparators { get; set; }
        public bool WholeHorizontalRoom { get; set; }
        public bool VerticalSeparatorsVisible { get; set; }
        public bool HorizontalSeparatorsVisible { get; set; }
    }

    public partial class GridToolTipManager
    {
        public event EventHandler<GridToolTipInfoEventArgs> ToolTipInfoRequest;

        public void RequestToolTipInfo(object sender, GridToolTipInfoEventArgs e)
        {
            ToolTipInfoRequest?.Invoke(sender, e);
        }
    }

    public partial class GridAutoFillOut
    {
        public event EventHandler<AutoFillOutEventArgs> AutoFilloutChangeEvent;

        public void OnAutoFilloutChange(object sender, AutoFillOutEventArgs e)
        {
            AutoFilloutChangeEvent?.Invoke(sender, e);
        }
    }

    // The selection of a grid part: the selected areas, kept in the order they were selected.
    public partial class GridSelectionManager
    {
        private readonly Selection m_Selection = new Selection();

        public Selection Selection { get { return m_Selection; } }
        public SelectionMode SelectionMode { get; set; }
        public event SelectedEventHandler Select;
        public event EventHandler SelectionChanged;

        public void CreateSelection(string[] columnIdentifiers, object[] rowIdentifiers, bool makeReferenceCell)
        {
            m_Selection.Clear();
            m_Selection.Add(new SelectionDescription(columnIdentifiers, rowIdentifiers));
            OnSelectionChanged();
        }

        public void ClearSelection()
        {
            m_Selection.Clear();
            OnSelectionChanged();
        }

        protected virtual void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseSelect(SelectEventArgs e)
        {
            Select?.Invoke(this, e);
        }
    }

    public partial class CellAccess
    {
        private readonly Grid m_Grid;
        internal CellAccess(Grid grid) { m_Grid = grid; }
        public Siemens.Automation.Basics.Cell this[object columnIdentifier, object rowIdentifier]
        {
            get { return m_Grid.GetCell(columnIdentifier as string, rowIdentifier); }
        }
    }

    public partial class CaptionItemAccess
    {
        private readonly Grid m_Grid;
        internal CaptionItemAccess(Grid grid) { m_Grid = grid; }
        public CellData this[string columnIdentifier, int captionRow]
        {
            get { return m_Grid.GetCellData(columnIdentifier, captionRow); }
        }
    }

    internal sealed class RowAccess : IRowAccess
    {
        private readonly IViewData m_Data;
        internal RowAccess(IViewData data) { m_Data = data; }
        public int Count { get { return m_Data == null ? 0 : m_Data.GetRowCount(); } }
        public Row this[int index] { get { return new Row(m_Data.RowFromIndex(index)); } }
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
    }

    internal sealed class ColumnAccess : IColumnAccess
    {
        private readonly IEnumerable<Column> m_Columns;
        internal ColumnAccess(IEnumerable<Column> columns) { m_Columns = columns; }
        public int Count { get { return m_Columns.Count(); } }
        public Column this[int index] { get { return m_Columns.ElementAt(index); } }
        public Column this[string identifier] { get { return m_Columns.FirstOrDefault(c => c.Identifier == identifier); } }
        public IEnumerator GetEnumerator() { return m_Columns.GetEnumerator(); }
    }

    // The grid control. The instance created by the callers is the body; its row header and column header are
    // grid parts of the same kind that share the body's columns and data.
    public partial class Grid : IGrid, IGridRowHeader, IGridColumnHeader, IGridTreeListView
    {
        private readonly Grid m_Owner;
        private readonly GridParts m_Part;
        private readonly List<Column> m_Columns;
        private readonly Dictionary<string, CellData> m_CellData = new Dictionary<string, CellData>();
        private IViewData m_GridData;
        private Grid m_RowHeader;
        private Grid m_ColumnHeader;
        private int m_UpdateLevel;

        public Grid() : this(null, GridParts.Body) { }

        private Grid(Grid owner, GridParts part)
        {
            m_Owner = owner;
            m_Part = part;
            m_Columns = owner == null ? new List<Column>() : owner.m_Columns;
            GridLayout = new GridLayout();
            SelectionManager = new GridSelectionManager();
            ToolTipManager = new GridToolTipManager();
            AutoFillOut = new GridAutoFillOut();
            Cells = new CellAccess(this);
            ScrollManager = new GridScrollManager(this);
            CaptionItems = new CaptionItemAccess(this);
            Bodies = new List<IGrid> { this };
        }

        private Grid Main { get { return m_Owner ?? this; } }

        public IGrid Body { get { return Main; } }
        public IGridRowHeader RowHeader { get { return Main.m_RowHeader ?? (Main.m_RowHeader = new Grid(Main, GridParts.RowHeader)); } }
        public IGridColumnHeader ColumnHeader { get { return Main.m_ColumnHeader ?? (Main.m_ColumnHeader = new Grid(Main, GridParts.ColumnHeader)); } }
        public IList<IGrid> Bodies { get; private set; }
        public Control BaseControl { get { return Main; } }
        public object AccessibilityTag { get; set; }

        public IViewData GridData
        {
            get { return Main.m_GridData; }
            set { Main.m_GridData = value; Rebuild(); }
        }

        public IRowAccess Rows { get { return new RowAccess(GridData); } }
        // the column header's columns are its cells over the body's columns, painted by a column-header painter
        public IColumnAccess Columns { get { return new ColumnAccess(m_Part == GridParts.ColumnHeader ? m_Columns.Select(c => c.HeaderCell) : m_Columns); } }
        public IColumnAccess VisibleColumns { get { return new ColumnAccess(m_Columns.Where(c => c.Width > 0)); } }
        public CellAccess Cells { get; private set; }
        public GridScrollManager ScrollManager { get; private set; }
        public CaptionItemAccess CaptionItems { get; private set; }
        public GridSelectionManager SelectionManager { get; private set; }
        public GridToolTipManager ToolTipManager { get; private set; }
        public GridAutoFillOut AutoFillOut { get; private set; }
        public GridLayout GridLayout { get; private set; }
        public ViewMode GridViewMode { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public Color BorderColor { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public bool AllowDrag { get; set; }
        public bool RowHeaderVisible { get; set; }
        public bool AllowRowReorder { get; set; }
        public bool AllowColumnReorder { get; set; }

        public object ReferenceCellRowIdentifier
        {
            get
            {
                SelectionDescription area = SelectionManager.Selection.OfType<SelectionDescription>().FirstOrDefault();
                return area == null || area.RowIdentifiers == null || area.RowIdentifiers.Length == 0 ? null : area.RowIdentifiers[0];
            }
        }

        public string ReferenceCellColumnIdentifier
        {
            get
            {
                SelectionDescription area = SelectionManager.Selection.OfType<SelectionDescription>().FirstOrDefault();
                return area == null || area.ColumnIdentifiers == null || area.ColumnIdentifiers.Length == 0 ? null : area.ColumnIdentifiers[0];
            }
        }

        // Starts editing a cell: the column's editor gets the cell, unless the column or the cell is read-only.
        public bool EditCell(string columnIdentifier, object rowIdentifier, EditModes editMode)
        {
            Column column = m_Columns.FirstOrDefault(c => c.Identifier == columnIdentifier);
            Siemens.Automation.Basics.Cell cell = GetCell(columnIdentifier, rowIdentifier);
            if (column == null || column.ReadOnly || column.Editor == null || cell == null
                || (cell.CellData != null && (cell.CellData.CellRestriction & CellRestrictions.Readonly) != 0))
            {
                return false;
            }
            column.Editor.AssociatedGrid = Main;
            column.Editor.AssociatedCell = cell;
            return true;
        }

        public Siemens.Automation.Basics.Cell ReferenceCell
        {
            get
            {
                SelectionDescription area = SelectionManager.Selection.OfType<SelectionDescription>().FirstOrDefault();
                if (area == null || area.RowIdentifiers == null || area.RowIdentifiers.Length == 0)
                {
                    return null;
                }
                string column = area.ColumnIdentifiers != null && area.ColumnIdentifiers.Length > 0 ? area.ColumnIdentifiers[0] : null;
                return GetCell(column, area.RowIdentifiers[0]);
            }
        }

        public event EventHandler VerticallyRebuiltEvent;
        public event EventHandler<Siemens.Automation.ObjectFrame.EditEventArgs> EndEdit;
        public event ColumnSortOrderEventHandler SortRequested;
        public event EventHandler<ColumnHeaderCheckBoxClickEventArgs> ColumnHeaderCheckBoxClick;

        public void Create(object dataSource, StockLayout layout)
        {
            if (dataSource is IViewData)
            {
                GridData = (IViewData)dataSource;
            }
        }

        public Column AddColumn(CellPainter painter, CellEditor editor, string columnIdentifier, object tag)
        {
            var column = new Column(columnIdentifier ?? "Column" + m_Columns.Count) { Painter = painter, Editor = editor, Tag = tag };
            column.XOffset = m_Columns.Sum(c => c.Width);
            m_Columns.Add(column);
            return column;
        }

        public Column AddColumn(MultiLanguageString caption, CellPainter painter)
        {
            Column column = AddColumn(painter, null, null, null);
            column.Text = caption == null ? null : caption.ToString();
            return column;
        }

        public T AccessService<T>() where T : class
        {
            return this as T;
        }

        public void DoOperation()
        {
            Rebuild();
        }

        public void BeginUpdate() { Main.m_UpdateLevel++; }

        public void EndUpdate()
        {
            if (Main.m_UpdateLevel > 0 && --Main.m_UpdateLevel == 0)
            {
                Rebuild();
            }
        }

        public void Rebuild()
        {
            if (Main.m_UpdateLevel == 0)
            {
                Main.VerticallyRebuiltEvent?.Invoke(Main, EventArgs.Empty);
                Main.Invalidate();
            }
        }

        public void ClearVisibleRows() { Main.Invalidate(); }

        public void ExpandRow(object rowIdentifier)
        {
            if (GridData != null)
            {
                GridData.ExpandRow(rowIdentifier);
                Rebuild();
            }
        }

        public void CollapseRow(object rowIdentifier)
        {
            if (GridData != null)
            {
                GridData.CollapseRow(rowIdentifier);
                Rebuild();
            }
        }

        public void ExpandAllRows()
        {
            BeginUpdate();
            for (int i = 0; GridData != null && i < GridData.GetRowCount(); i++)
            {
                GridData.ExpandRow(GridData.RowFromIndex(i));
            }
            EndUpdate();
        }

        public void CollapseAllRows()
        {
            BeginUpdate();
            for (int i = 0; GridData != null && i < GridData.GetRowCount(); i++)
            {
                GridData.CollapseRow(GridData.RowFromIndex(i));
            }
            EndUpdate();
        }

        public void ClearSelection()
        {
            SelectionManager.ClearSelection();
        }

        public void OnEndEdit()
        {
            Main.EndEdit?.Invoke(Main, new Siemens.Automation.ObjectFrame.EditEventArgs());
        }

        public Siemens.Automation.Basics.Cell HitTest(Point clientPoint)
        {
            IViewData data = GridData;
            int rowHeight = GridLayout.RowHeight > 0 ? GridLayout.RowHeight : 20;
            int rowIndex = clientPoint.Y / rowHeight;
            Column column = m_Columns.FirstOrDefault(c => clientPoint.X >= c.XOffset && clientPoint.X < c.XOffset + c.Width);
            if (data == null || column == null || clientPoint.Y < 0 || rowIndex >= data.GetRowCount())
            {
                return null;
            }
            return GetCell(column.Identifier, data.RowFromIndex(rowIndex));
        }

        internal Siemens.Automation.Basics.Cell GetCell(string columnIdentifier, object rowIdentifier)
        {
            Column column = m_Columns.FirstOrDefault(c => c.Identifier == columnIdentifier);
            IViewData data = GridData;
            int rowIndex = data == null ? -1 : data.IndexFromRow(rowIdentifier);
            if (column == null && rowIndex < 0)
            {
                return null;
            }
            int rowHeight = GridLayout.RowHeight > 0 ? GridLayout.RowHeight : 20;
            CellData cellData = data == null ? GetCellData(columnIdentifier, rowIdentifier) : data.RetrieveAreaData(new AreaDescription(new[] { columnIdentifier }, new[] { rowIdentifier }))[columnIdentifier, rowIdentifier];
            return new Siemens.Automation.Basics.Cell
            {
                AssociatedColumn = column,
                AssociatedRow = new Row(rowIdentifier) { YOffset = Math.Max(rowIndex, 0) * rowHeight, Height = rowHeight },
                CellData = cellData,
                Painter = cellData == null ? null : cellData.CellPainter
            };
        }

        internal CellData GetCellData(string columnIdentifier, object rowIdentifier)
        {
            string key = columnIdentifier + "|" + rowIdentifier;
            CellData cellData;
            if (!m_CellData.TryGetValue(key, out cellData))
            {
                Column column = m_Columns.FirstOrDefault(c => c.Identifier == columnIdentifier);
                cellData = new CellData { CellPainter = column == null ? null : column.Painter, CellEditor = column == null ? null : column.Editor };
                m_CellData[key] = cellData;
            }
            return cellData;
        }
    }
}
