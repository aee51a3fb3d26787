// Stand-in for the engineering platform's grid data (Siemens.Automation.UI.Controls.Grid, outside host): rows, columns and cell values in memory,
// the cell painters and editors with their overridable steps, and the grid creator that asks the supports for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls;

namespace Siemens.Automation.UI.Controls.Grid
{
    // Rows (identified by any object), columns and one list of cell values per row.
    public partial class ViewData : IViewData
    {
        private readonly List<object> m_Rows = new List<object>();
        private readonly List<string> m_Columns = new List<string>();
        private readonly Dictionary<string, string> m_Captions = new Dictionary<string, string>();
        private readonly HashSet<object> m_Expanded = new HashSet<object>();
        private readonly Dictionary<string, CellData> m_Cells = new Dictionary<string, CellData>();

        public ViewData()
        {
            RowCellAssoc = new Hashtable();
        }

        protected Hashtable RowCellAssoc { get; private set; }
        protected IList<object> RowList { get { return m_Rows; } }
        public IList<string> ColumnIdentifiers { get { return m_Columns; } }

        public void AddColumn(string caption, string columnIdentifier, object cellDescription)
        {
            m_Columns.Add(columnIdentifier);
            m_Captions[columnIdentifier] = caption;
        }

        public string GetColumnCaption(string columnIdentifier)
        {
            string caption;
            return m_Captions.TryGetValue(columnIdentifier, out caption) ? caption : null;
        }

        public virtual IAreaData InsertRow(object startingRowIdent, bool directionFlag, object newRowIdent, IList unaffectedColumns)
        {
            object row = newRowIdent ?? new object();
            int index;
            if (startingRowIdent == AreaDescription.TopRow)
            {
                index = 0;
            }
            else if (startingRowIdent == AreaDescription.BottomRow || !m_Rows.Contains(startingRowIdent))
            {
                index = m_Rows.Count;
            }
            else
            {
                index = m_Rows.IndexOf(startingRowIdent) + (directionFlag ? 1 : 0);
            }
            m_Rows.Insert(index, row);
            RowCellAssoc[row] = new ArrayList();
            return new AreaData(this, new AreaDescription(m_Columns.ToArray(), new[] { row }));
        }

        public void RemoveRow(object rowIdentifier)
        {
            m_Rows.Remove(rowIdentifier);
            RowCellAssoc.Remove(rowIdentifier);
        }

        public virtual int GetRowCount() { return m_Rows.Count; }

        public virtual object RowFromIndex(int index)
        {
            return index >= 0 && index < m_Rows.Count ? m_Rows[index] : null;
        }

        public virtual int IndexFromRow(object rowIdentifier) { return m_Rows.IndexOf(rowIdentifier); }
        public virtual bool IsRowCollapsed(object rowIdentifier) { return !m_Expanded.Contains(rowIdentifier); }
        public virtual void ExpandRow(object rowIdentifier) { if (m_Expanded.Add(rowIdentifier)) Expanded?.Invoke(this, new RowHierarchyStateChangeEventArgs(rowIdentifier)); }
        public virtual void CollapseRow(object rowIdentifier) { if (m_Expanded.Remove(rowIdentifier)) Collapsed?.Invoke(this, new RowHierarchyStateChangeEventArgs(rowIdentifier)); }

        public IAreaData RetrieveAreaData(AreaDescription area)
        {
            return new AreaData(this, area);
        }

        // The value of a cell: the entry of the row's value list at the column's position, once the row has one.
        public virtual CellData GetCellData(string columnIdentifier, object rowIdentifier)
        {
            string key = columnIdentifier + "|" + rowIdentifier.GetHashCode();
            CellData cellData;
            if (!m_Cells.TryGetValue(key, out cellData))
            {
                cellData = new CellData();
                cellData.Content.ReferringObject = rowIdentifier;
                var values = RowCellAssoc[rowIdentifier] as IList;
                int column = m_Columns.IndexOf(columnIdentifier);
                if (values != null && column >= 0 && column < values.Count)
                {
                    cellData.Content.WriteAttribute(values[column]);
                }
                m_Cells[key] = cellData;
            }
            return cellData;
        }

        private sealed class AreaData : IAreaData
        {
            private readonly ViewData m_Data;
            internal AreaData(ViewData data, AreaDescription area) { m_Data = data; ContainedArea = area; }
            public AreaDescription ContainedArea { get; private set; }
            public CellData this[string columnIdentifier, object rowIdentifier] { get { return m_Data.GetCellData(columnIdentifier, rowIdentifier); } }
        }
    }

    public partial class BrowsableGridColumnInfo
    {
        public BrowsableGridColumnInfo() { ColumnWidth = 100; }
        public string ColumnName { get; set; }
        public int ColumnWidth { get; set; }
        public ColumnDisplayStyle DisplayStyle { get; set; }
        public string ResourceAssemblyName { get; set; }
        public string ResourceName { get; set; }
        public string ResourceId { get; set; }
        public ImageResource LeftSideImage { get; set; }
        public string ToolTipTextResourceId { get; set; }
        public string ToolTipCascadeUri { get; set; }
        public bool ReadOnly { get; set; }
        public bool DisplaysHierarchy { get; set; }
        public bool Lock { get; set; }
        public bool AllowAutoFillout { get; set; }
        public string ColumnGroupIdentifier { get; set; }
        public MultiLanguageString Caption { get; set; }
    }

    public partial class GridToolTipInfoEventArgs
    {
        public GridToolTipInfoEventArgs(CellIdentifier cell) { Cell = cell; }
        public CellIdentifier Cell { get; private set; }
        public MultiLanguageString ToolTipText { get; set; }
        public object FixedFormattedTipInfo { get; set; }
        public bool Cancel { get; set; }
    }

    public partial class InitializationEventArgs
    {
        public InitializationEventArgs(KeyEventHandler keyHandler) { KeyHandler = keyHandler; }
        public KeyEventHandler KeyHandler { get; private set; }
    }

    // What an editor is told about the cell it edits.
    public partial interface IContext
    {
        Rectangle UsableRectangle { get; }
        Color BackColor { get; }
        Color ForeColor { get; }
        Font Font { get; }
        object CurrentValue { get; }
    }

    public partial class CellPaintEventArgs
    {
        public CellPaintEventArgs(Graphics graphics, Rectangle clipRectangle)
        {
            Graphics = graphics;
            ClipRectangle = clipRectangle;
        }
        public Graphics Graphics { get; private set; }
        public Rectangle ClipRectangle { get; private set; }
    }

    public enum Editable { Yes, No, DisabledButNotDimmed }

    public enum Enabled { Yes, No }

    // Draws a cell: the colors and the rectangle it has, pre-paint and paint steps the painters override.
    public partial class CellPainter
    {
        public virtual Color BackColor { get; set; } = SystemColors.Window;
        public virtual Color ForeColor { get; set; } = SystemColors.WindowText;
        public Color HorizontalSeparator { get; set; } = SystemColors.ControlLight;
        public Rectangle ClientRectangle { get; set; }
        public Rectangle UsableRectangle { get { return ClientRectangle; } }
        public Siemens.Automation.Basics.Cell AssociatedCell { get; set; }
        public Grid AssociatedGrid { get; set; }
        public object PainterCellData { get; set; }
        protected Siemens.Automation.UI.Theming.ThemeManager ThemeManager { get { return Siemens.Automation.UI.Theming.ThemeManager.Instance; } }

        public virtual Graphics OnPrePaint(object sender, CellPaintEventArgs e)
        {
            using (var brush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
            return e.Graphics;
        }

        public virtual Graphics OnPaint(object sender, CellPaintEventArgs e)
        {
            if (PainterCellData != null)
            {
                TextRenderer.DrawText(e.Graphics, PainterCellData.ToString(), SystemFonts.DefaultFont, e.ClipRectangle, ForeColor);
            }
            return e.Graphics;
        }

        public void RepaintCell()
        {
            if (AssociatedGrid != null)
            {
                AssociatedGrid.Invalidate(ClientRectangle);
            }
        }
    }

    public partial class StringCellPainter
    {
        public Editable Editable { get; set; }
        public Icon IndentationIcon { get; set; }
        public Alignment IconAlignment { get; set; }
        public Enabled Icon { get; set; } = Enabled.No;
    }

    public partial class CheckBoxCellPainter
    {
        public Alignment CheckBoxAlignment { get; set; }
        public CheckState CheckedState { get; set; }
    }

    public partial class ColumnHeaderPainter : CellPainter
    {
        public CheckState CheckBoxState { get; set; }
    }

    // Edits a cell in a control of its own: the editors create, initialize and read the control.
    public abstract partial class CellEditor
    {
        private Control m_EditorControl;

        public Siemens.Automation.Basics.Cell AssociatedCell { get; set; }
        public Grid AssociatedGrid { get; set; }
        public Control EditorControl { get { return m_EditorControl; } }

        public bool BeginEdit(InitializationEventArgs initializationArgs, IContext context)
        {
            m_EditorControl = CreateEditorControl();
            return InitializeEditorControl(initializationArgs, context);
        }

        public object EndEdit()
        {
            object value = GetEditedValue();
            OnEditTerminated();
            if (DisposeAttachedSubControls() && m_EditorControl != null)
            {
                m_EditorControl.Dispose();
            }
            m_EditorControl = null;
            return value;
        }

        protected abstract Control CreateEditorControl();

        protected virtual Control GetEditorControl() { return m_EditorControl; }

        protected virtual bool InitializeEditorControl(InitializationEventArgs initializationArgs, IContext context)
        {
            Control control = GetEditorControl();
            if (control == null || context == null)
            {
                return false;
            }
            control.Bounds = context.UsableRectangle;
            control.BackColor = context.BackColor;
            control.ForeColor = context.ForeColor;
            control.Font = context.Font;
            control.Text = context.CurrentValue == null ? string.Empty : context.CurrentValue.ToString();
            if (initializationArgs != null && initializationArgs.KeyHandler != null)
            {
                control.KeyDown += initializationArgs.KeyHandler;
            }
            return true;
        }

        protected virtual object GetEditedValue()
        {
            Control control = GetEditorControl();
            return control == null ? null : control.Text;
        }

        protected virtual bool DisposeAttachedSubControls() { return true; }
        protected virtual void ProcessKeyForSpecificEditor(object sender, KeyEventArgs args) { }

        public virtual void OnEditTerminated()
        {
            if (AssociatedGrid != null)
            {
                AssociatedGrid.OnEndEdit();
            }
        }
    }

    public partial class StringCellEditor
    {
        protected override Control CreateEditorControl() { return new System.Windows.Forms.TextBox(); }
    }

    public partial class ComboBoxCellEditor
    {
        protected override Control CreateEditorControl() { return new Siemens.Automation.UI.Controls.ComboBox(); }
    }

    // Numbers the rows: the description of a row's cell in its column is the row's position, counted from 1.
    public partial class LineNumberCellDescriptionFactory : ICellDescriptionFactory
    {
        public LineNumberCellDescriptionFactory(string columnIdentifier) { ColumnIdentifier = columnIdentifier; }
        public string ColumnIdentifier { get; private set; }
        public object CreateCellDescription(object rowIdentifier, int rowIndex) { return rowIndex + 1; }
    }

    public partial class GridSelectionProvider
    {
        public GridSelectionProvider(Grid grid)
        {
            Grid = grid;
            if (grid != null)
            {
                grid.SelectionManager.SelectionChanged += OnGridSelectionChanged;
            }
        }

        public Grid Grid { get; private set; }

        private void OnGridSelectionChanged(object sender, EventArgs e)
        {
            SetSelectedComponents(Grid.SelectionManager.Selection.OfType<SelectionDescription>()
                .SelectMany(area => area.RowIdentifiers ?? new object[0]).Distinct().ToList());
        }
    }

    public abstract partial class AbstractInitializationSupport : IInitializationSupport
    {
        public void SetLayout(Grid grid) { OnSetLayout(grid); }
        protected virtual void OnSetLayout(Grid grid) { }
    }

    // Builds a browsable grid from the supports the provider hands out: columns from the column support, rows from the
    // view data the custom view data support (or the standard factory) makes of the browsing support, then the layout.
    public static partial class BrowsableGridCreator
    {
        public static Grid CreateGrid(IWorkingContext workingContext, IServiceProvider supportProvider, Supports supports)
        {
            var grid = new Grid();
            UpdateGrid(grid, workingContext, supportProvider, supports);
            return grid;
        }

        public static void UpdateGrid(Grid grid, IWorkingContext workingContext, IServiceProvider supportProvider, Supports supports)
        {
            IColumnSupport columnSupport = CreateSupport<IColumnSupport>(supportProvider);
            IBrowsingSupport browsingSupport = CreateSupport<IBrowsingSupport>(supportProvider);
            ICustomViewDataSupport customViewData = CreateSupport<ICustomViewDataSupport>(supportProvider);
            IInitializationSupport initialization = CreateSupport<IInitializationSupport>(supportProvider);
            grid.EmptyRowSupport = CreateSupport<Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport.IEditableEmptyRowSupport>(supportProvider);

            grid.BeginUpdate();
            if (columnSupport != null && grid.Columns.Count == 0)
            {
                foreach (BrowsableGridColumnInfo info in columnSupport.ColumnInfos ?? new List<BrowsableGridColumnInfo>())
                {
                    Column column = grid.AddColumn(columnSupport.CreatePainter(info), columnSupport.CreateEditor(info), info.ColumnName, info);
                    column.Width = info.ColumnWidth;
                    column.ReadOnly = info.ReadOnly;
                    column.AllowAutoFillout = info.AllowAutoFillout;
                }
            }
            if (customViewData != null)
            {
                grid.GridData = customViewData.Create(columnSupport, browsingSupport);
            }
            else if (browsingSupport != null)
            {
                grid.GridData = Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData.StandardViewDataFactory.Create(columnSupport, browsingSupport, null);
            }
            if (initialization != null)
            {
                initialization.SetLayout(grid);
            }
            grid.EndUpdate();
        }

        private static T CreateSupport<T>(IServiceProvider supportProvider) where T : class
        {
            var creator = supportProvider == null ? null : supportProvider.GetService(typeof(ISupportCreator<T>)) as ISupportCreator<T>;
            return creator == null ? null : creator.Create();
        }
    }
}
