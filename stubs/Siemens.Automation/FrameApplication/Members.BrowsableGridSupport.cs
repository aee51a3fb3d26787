// Stand-in for the engineering platform's browsable grid supports (Siemens.Automation.FrameApplication.BrowsableGridSupport.*, outside host):
// the support interfaces the grid creator asks for and the standard supports the views derive from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.AutoFill;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.FrameApplication.BrowsableGridSupport
{
    public partial interface IBrowsingSupport
    {
        IBrowsableCollection RootObjects { get; }
        ViewDataStructure ViewDataStructure { get; }
        IBrowsableProvider BrowsableProvider { get; }
        void SetSorter(IBrowsingSorter sorter);
        void SetFilter(IBrowsingFilter filter);
    }

    public partial interface IColumnSupport
    {
        IList<BrowsableGridColumnInfo> ColumnInfos { get; }
        IBrowsingSorter DefaultSorter { get; }
        CellEditor CreateEditor(BrowsableGridColumnInfo columnInfo);
        CellPainter CreatePainter(BrowsableGridColumnInfo columnInfo);
    }

    public partial interface ICustomViewDataSupport
    {
        bool TakeOwnership { get; }
        IViewData Create(IColumnSupport columnSupport, IBrowsingSupport browsingSupport);
    }

    public partial interface IInitializationSupport
    {
        void SetLayout(global::Siemens.Automation.UI.Controls.Grid.Grid grid);
    }

    // Browses through the generic browser the view was opened with.
    public partial class StandardBrowsableProvider : IBrowsableProvider
    {
        private readonly IGenericBrowser m_GenericBrowser;

        public StandardBrowsableProvider(IGenericBrowser genericBrowser)
        {
            m_GenericBrowser = genericBrowser;
        }

        public IBrowsingFilter Filter { get; set; }
        public IBrowsingSorter Sorter { get; set; }

        public IBrowsableCollection GetChildren(IBrowsable parent)
        {
            return m_GenericBrowser.GetChildren(parent, Filter, Sorter);
        }

        public IBrowsable GetParent(IBrowsable child)
        {
            return m_GenericBrowser.GetParent(child);
        }

        public string GetRealPropertyName(IBrowsable browsable, string propertyName)
        {
            return m_GenericBrowser.GetRealAttributeName(browsable, propertyName);
        }

        public bool HasChildren(IBrowsable parent)
        {
            return !m_GenericBrowser.IsLeaf(parent);
        }
    }

    // Columns of a browsable grid: the column infos (those declared for the generic browser's id) and, per column, the painter and the editor of its cells.
    public partial class StandardColumnSupport : IColumnSupport
    {
        public StandardColumnSupport(IBrowsable rootObjectsParent, IGenericBrowser genericBrowser)
        {
            RootObjectsParent = rootObjectsParent;
            GenericBrowser = genericBrowser;
        }

        protected IBrowsable RootObjectsParent { get; private set; }
        protected IGenericBrowser GenericBrowser { get; private set; }

        public IList<BrowsableGridColumnInfo> ColumnInfos { get { return OnCreateColumnInfos(); } }
        public virtual IBrowsingSorter DefaultSorter { get { return null; } }
        public CellEditor CreateEditor(BrowsableGridColumnInfo columnInfo) { return OnCreateEditor(columnInfo); }
        public CellPainter CreatePainter(BrowsableGridColumnInfo columnInfo) { return OnCreatePainter(columnInfo); }

        // The column names declared per browser id (an add-in's registration declares the columns of the browsers it inits).
        public static readonly Dictionary<string, IList<string>> BrowserColumns = new Dictionary<string, IList<string>>();

        protected virtual IList<BrowsableGridColumnInfo> OnCreateColumnInfos()
        {
            IList<string> names;
            string browserId = (GenericBrowser as Siemens.Automation.CommonServices.StandardGenericBrowser)?.BrowserId;
            return browserId != null && BrowserColumns.TryGetValue(browserId, out names)
                ? names.Select(name => new BrowsableGridColumnInfo { ColumnName = name }).ToList() : new List<BrowsableGridColumnInfo>();
        }

        protected virtual CellEditor OnCreateEditor(BrowsableGridColumnInfo columnInfo)
        {
            return columnInfo != null && columnInfo.ReadOnly ? null : new StringCellEditor();
        }

        protected virtual CellPainter OnCreatePainter(BrowsableGridColumnInfo columnInfo)
        {
            return new StringCellPainter();
        }
    }

    // Hands the context menu of a grid part to the menu the view id names.
    public partial class StandardContextMenuSupport : IContextMenuSupport
    {
        public StandardContextMenuSupport() : this(null) { }

        public StandardContextMenuSupport(string viewId)
        {
            ViewId = viewId;
        }

        protected string ViewId { get; private set; }
        public GridParts SensitiveGridParts { get { return OnSensitiveGridParts; } }
        protected virtual GridParts OnSensitiveGridParts { get { return GridParts.Body; } }

        public IContextMenu CreateBodyContextMenu(IGrid body, ContextMenuEventArgs e, IMenuService menuService) { return OnCreateBodyContextMenu(body, e, menuService); }
        public IContextMenu CreateRowHeaderContextMenu(IGridRowHeader rowHeader, ContextMenuEventArgs e, IMenuService menuService) { return OnCreateRowHeaderContextMenu(rowHeader, e, menuService); }
        public IContextMenu CreateColumnHeaderContextMenu(IGridColumnHeader columnHeader, ContextMenuEventArgs e, IMenuService menuService) { return OnCreateColumnHeaderContextMenu(columnHeader, e, menuService); }

        protected virtual IContextMenu OnCreateBodyContextMenu(IGrid body, ContextMenuEventArgs e, IMenuService menuService)
        {
            return menuService == null ? null : menuService.CreateContextMenu(ViewId, null, null);
        }

        protected virtual IContextMenu OnCreateRowHeaderContextMenu(IGridRowHeader rowHeader, ContextMenuEventArgs e, IMenuService menuService)
        {
            return menuService == null ? null : menuService.CreateContextMenu(ViewId, null, null);
        }

        protected virtual IContextMenu OnCreateColumnHeaderContextMenu(IGridColumnHeader columnHeader, ContextMenuEventArgs e, IMenuService menuService)
        {
            return null;
        }
    }

    // Drag and drop on the grid parts; the overrides of the views do the work.
    public partial class StandardDragDropSupport : IDragDropSupport
    {
        public StandardDragDropSupport(IWorkingContext workingContext, string viewId, IBrowsableProvider browsableProvider, IBrowsable defaultDropTarget)
        {
            WorkingContext = workingContext;
            ViewId = viewId;
            BrowsableProvider = browsableProvider;
            DefaultDropTarget = defaultDropTarget;
        }

        protected IWorkingContext WorkingContext { get; private set; }
        protected string ViewId { get; private set; }
        protected IBrowsableProvider BrowsableProvider { get; private set; }
        protected IBrowsable DefaultDropTarget { get; private set; }
        public GridParts SensitiveGridParts { get { return OnSensitiveGridParts; } }
        protected virtual GridParts OnSensitiveGridParts { get { return GridParts.Body; } }

        public void BodyBeginDrag(IGrid body, BeginDragEventArgs args) { OnBodyBeginDrag(body, args); }
        public void BodyDragOver(IGrid body, DragEventArgs args) { OnBodyDragOver(body, args); }
        public void BodyDragDrop(IGrid body, DragEventArgs args) { OnBodyDragDrop(body, args); }
        public void RowHeaderBeginDrag(IGridRowHeader rowHeader, BeginDragEventArgs args) { OnRowHeaderBeginDrag(rowHeader, args); }
        public void RowHeaderDragEnter(IGridRowHeader rowHeader, DragEventArgs args) { OnRowHeaderDragEnter(rowHeader, args); }
        public void RowHeaderDragOver(IGridRowHeader rowHeader, DragEventArgs args) { OnRowHeaderDragOver(rowHeader, args); }
        public void RowHeaderDragDrop(IGridRowHeader rowHeader, DragEventArgs args) { OnRowHeaderDragDrop(rowHeader, args); }
        public void ColumnHeaderDragLeave(IGridColumnHeader columnHeader, EventArgs args) { OnColumnHeaderDragLeave(columnHeader, args); }

        protected virtual void OnBodyBeginDrag(IGrid body, BeginDragEventArgs args) { }
        protected virtual void OnBodyDragOver(IGrid body, DragEventArgs args) { }
        protected virtual void OnBodyDragDrop(IGrid body, DragEventArgs args) { }
        protected virtual void OnRowHeaderBeginDrag(IGridRowHeader rowHeader, BeginDragEventArgs args) { }
        protected virtual void OnRowHeaderDragEnter(IGridRowHeader rowHeader, DragEventArgs args) { }
        protected virtual void OnRowHeaderDragOver(IGridRowHeader rowHeader, DragEventArgs args) { }
        protected virtual void OnRowHeaderDragDrop(IGridRowHeader rowHeader, DragEventArgs args) { }
        protected virtual void OnColumnHeaderDragLeave(IGridColumnHeader columnHeader, EventArgs args) { }
    }

    // Sorts by the column the user asked for: the column support's default sorter, in the requested direction.
    public partial class StandardSortingSupport : ISortingSupport
    {
        public IBrowsingSorter CreateBrowsingSorter(IColumnSupport columnSupport, string sortColumn, SortDirection sortDirection)
        {
            return columnSupport == null ? null : columnSupport.DefaultSorter;
        }
    }

    // Tool tips of the grid parts; the overrides of the views build them.
    public partial class StandardToolTipSupport : IToolTipSupport, IGridPartSensitiveSupport
    {
        public GridParts SensitiveGridParts { get { return OnRequiredForGridParts; } }
        protected virtual GridParts OnRequiredForGridParts { get { return GridParts.Body; } }

        public ToolTipInfo CreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e) { return OnCreateBodyToolTipInfo(body, e); }
        public ToolTipInfo CreateRowHeaderToolTipInfo(IGridRowHeader rowHeader, GridToolTipInfoEventArgs e) { return OnCreateRowHeaderToolTipInfo(rowHeader, e); }
        public ToolTipInfo CreateColumnHeaderToolTipInfo(IGridColumnHeader columnHeader, GridToolTipInfoEventArgs e) { return OnCreateColumnHeaderToolTipInfo(columnHeader, e); }

        protected virtual ToolTipInfo OnCreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e) { return null; }
        protected virtual ToolTipInfo OnCreateRowHeaderToolTipInfo(IGridRowHeader rowHeader, GridToolTipInfoEventArgs e) { return null; }
        protected virtual ToolTipInfo OnCreateColumnHeaderToolTipInfo(IGridColumnHeader columnHeader, GridToolTipInfoEventArgs e) { return null; }
    }

    // The supports of a browsable grid opened on the children of one object through a generic browser.
    public partial class StandardSupportCreatorProvider : AbstractSupportCreatorProvider
    {
        public StandardSupportCreatorProvider(IGenericBrowser genericBrowser, IBrowsable rootObjectsParent, ViewDataStructure viewDataStructure)
        {
            GenericBrowser = genericBrowser;
            RootObjectsParent = rootObjectsParent;
            ViewDataStructure = viewDataStructure;
        }

        protected IGenericBrowser GenericBrowser { get; private set; }
        protected IBrowsable RootObjectsParent { get; private set; }
        protected ViewDataStructure ViewDataStructure { get; private set; }

        protected override IBrowsingSupport OnCreateBrowsingSupport()
        {
            return new StandardBrowsingSupport(RootObjectsParent, new StandardBrowsableProvider(GenericBrowser), ViewDataStructure);
        }

        protected override IColumnSupport OnCreateColumnSupport()
        {
            return new StandardColumnSupport(RootObjectsParent, GenericBrowser);
        }

        protected override ISortingSupport OnCreateSortingSupport()
        {
            return new StandardSortingSupport();
        }
    }
}

namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData
{
    public partial interface IBrowsableProvider
    {
        IBrowsingFilter Filter { get; set; }
        IBrowsingSorter Sorter { get; set; }
        IBrowsableCollection GetChildren(IBrowsable parent);
        IBrowsable GetParent(IBrowsable child);
        string GetRealPropertyName(IBrowsable browsable, string propertyName);
        bool HasChildren(IBrowsable parent);
    }

    public partial interface IBrowsableProviderExpandArrowDisplaySupport
    {
        bool ShouldShowExpandArrowOnlyIfChildrenExist(IBrowsable browsable);
    }

    public abstract partial class AbstractCustomViewDataSupport : ICustomViewDataSupport
    {
        public bool TakeOwnership { get { return OnTakeOwnership; } }
        public IViewData Create(IColumnSupport columnSupport, IBrowsingSupport browsingSupport) { return OnCreate(columnSupport, browsingSupport); }

        protected virtual bool OnTakeOwnership { get { return false; } }

        protected virtual IViewData OnCreate(IColumnSupport columnSupport, IBrowsingSupport browsingSupport)
        {
            return StandardViewDataFactory.Create(columnSupport, browsingSupport, null);
        }
    }

    // Builds the view data of a browsable grid: one column per column info, one row per root object
    // (and, in a tree, per child of an expanded row), with the cell descriptions the factories give.
    public static partial class StandardViewDataFactory
    {
        public static IViewData Create(IColumnSupport columnSupport, IBrowsingSupport browsingSupport, IDictionary<string, ICellDescriptionFactory> cellDescriptionFactories)
        {
            return new BrowsableViewData(columnSupport, browsingSupport, cellDescriptionFactories);
        }
    }

    internal sealed class BrowsableViewData : Siemens.Automation.UI.Controls.Grid.ViewData
    {
        private readonly IBrowsingSupport m_BrowsingSupport;
        private readonly IDictionary<string, ICellDescriptionFactory> m_CellDescriptionFactories;

        internal BrowsableViewData(IColumnSupport columnSupport, IBrowsingSupport browsingSupport, IDictionary<string, ICellDescriptionFactory> cellDescriptionFactories)
        {
            m_BrowsingSupport = browsingSupport;
            m_CellDescriptionFactories = cellDescriptionFactories ?? new Dictionary<string, ICellDescriptionFactory>();
            foreach (string columnIdentifier in m_CellDescriptionFactories.Keys)
            {
                AddColumn(columnIdentifier, columnIdentifier, m_CellDescriptionFactories[columnIdentifier]);
            }
            foreach (BrowsableGridColumnInfo info in columnSupport == null ? new List<BrowsableGridColumnInfo>() : columnSupport.ColumnInfos ?? new List<BrowsableGridColumnInfo>())
            {
                AddColumn(info.Caption == null ? info.ColumnName : info.Caption.ToString(), info.ColumnName, info);
            }
        }

        // The visible rows: the root objects in their order, each followed by its children while it is expanded (tree only).
        private List<object> VisibleRows()
        {
            var rows = new List<object>();
            var roots = m_BrowsingSupport == null ? null : m_BrowsingSupport.RootObjects as System.Collections.IEnumerable;
            if (roots != null)
            {
                foreach (object root in roots)
                {
                    AddVisible(rows, root);
                }
            }
            foreach (var inserted in InsertedRows.Where(row => ((EditableEmptyRowBrowsableFactory.EditableEmptyRow)row.Item3).Created == null))
            {
                int index = rows.IndexOf(inserted.Item1);
                rows.Insert(index < 0 ? rows.Count : index + (inserted.Item2 ? 1 : 0), inserted.Item3);
            }
            return rows;
        }

        private void AddVisible(List<object> rows, object row)
        {
            rows.Add(row);
            IBrowsableProvider provider = m_BrowsingSupport.BrowsableProvider;
            var browsable = row as IBrowsable;
            if (m_BrowsingSupport.ViewDataStructure != ViewDataStructure.Tree || provider == null || browsable == null || IsRowCollapsed(row))
            {
                return;
            }
            var children = provider.GetChildren(browsable) as System.Collections.IEnumerable;
            foreach (object child in children ?? new object[0])
            {
                AddVisible(rows, child);
            }
        }

        public override int GetRowCount() { return VisibleRows().Count; }

        public override object RowFromIndex(int index)
        {
            List<object> rows = VisibleRows();
            return index >= 0 && index < rows.Count ? rows[index] : null;
        }

        public override int IndexFromRow(object rowIdentifier) { return VisibleRows().IndexOf(rowIdentifier); }

        public override CellData GetCellData(string columnIdentifier, object rowIdentifier)
        {
            CellData cellData = base.GetCellData(columnIdentifier, rowIdentifier);
            ICellDescriptionFactory factory;
            if (m_CellDescriptionFactories.TryGetValue(columnIdentifier, out factory))
            {
                cellData.Content.WriteAttribute(factory.CreateCellDescription(rowIdentifier, IndexFromRow(rowIdentifier)));
            }
            else if (cellData.Content.PropertyAdapter == null)
            {
                var container = rowIdentifier as IPropertyContainer
                    ?? (rowIdentifier is IServiceProvider ? ((IServiceProvider)rowIdentifier).GetService(typeof(IPropertyContainer)) as IPropertyContainer : null);
                cellData.Content.PropertyAdapter = container == null ? null : container[columnIdentifier];
            }
            return cellData;
        }
    }
}

namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport
{
    public partial interface IEditableEmptyRowSupport
    {
        LastEmptyRowInfo LastEmptyRowDisplayInfo { get; }
        IBrowsable RootLevelContextObject { get; }
        IBrowsable CreateEmptyBrowsable(IBrowsable browsable);
    }
}

namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.AutoFill
{
    // The rows and columns an auto-fill drag covers.
    public partial class AutoFillArea
    {
        public AutoFillArea(IEnumerable<IBrowsable> browsables, IEnumerable<string> columnNames)
        {
            Browsables = (browsables ?? Enumerable.Empty<IBrowsable>()).ToList();
            ColumnNames = (columnNames ?? Enumerable.Empty<string>()).ToList();
        }

        public IEnumerable<IBrowsable> Browsables { get; private set; }
        public IEnumerable<string> ColumnNames { get; private set; }
    }

    // Auto-fill of a grid: the grid asks whether a fill is allowed, then has it done; the views' overrides decide and do the work.
    public abstract partial class AbstractAutoFillSupport : IAutoFillSupport
    {
        public AutoFilloutMode GetInitialAutoFilloutMode(AutoFillArea sourceArea) { return OnGetInitialAutoFilloutMode(sourceArea); }
        public bool IsHorizontalAutoFillAllowed(AutoFillArea sourceArea, AutoFillArea targetArea) { return OnIsHorizontalAutoFillAllowed(sourceArea, targetArea); }
        public bool IsVerticalAutoFillOverwriteAllowed(AutoFillArea sourceArea, AutoFillArea targetArea, int rowCountInMarginGrid) { return OnIsVerticalAutoFillOverwriteAllowed(sourceArea, targetArea, rowCountInMarginGrid); }
        public bool IsVerticalAutoFillInsertAllowed(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction) { return OnIsVerticalAutoFillInsertAllowed(sourceArea, rowCountToBeInserted, direction); }
        public MultiLanguageString AnnouncementText { get { return OnAnnouncementText; } }
        public void DoHorizontalAutoFill(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction) { OnDoHorizontalAutoFill(sourceArea, targetArea, direction); }
        public IEnumerable<IBrowsable> DoVerticalAutoFillInsert(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction) { return OnDoVerticalAutoFillInsert(sourceArea, rowCountToBeInserted, direction); }

        public virtual IEnumerable<IBrowsable> DoVerticalAutoFillOverwrite(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction, int rowCountInMarginGrid,
            Func<IBrowsable, string, object, IBrowsable> doEmptyRowEditingOperation, Func<int, IEnumerable<IBrowsable>> insertEmptyRowsBeforeLastEditableEmptyRows)
        {
            return OnDoVerticalAutoFillOverwrite(sourceArea, targetArea, direction, rowCountInMarginGrid);
        }

        protected virtual AutoFilloutMode OnGetInitialAutoFilloutMode(AutoFillArea sourceArea) { return AutoFilloutMode.FillDown; }
        protected virtual bool OnIsHorizontalAutoFillAllowed(AutoFillArea sourceArea, AutoFillArea targetArea) { return false; }
        protected virtual bool OnIsVerticalAutoFillOverwriteAllowed(AutoFillArea sourceArea, AutoFillArea targetArea, int rowCountInMarginGrid) { return true; }
        protected virtual bool OnIsVerticalAutoFillInsertAllowed(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction) { return false; }
        protected virtual MultiLanguageString OnAnnouncementText { get { return null; } }
        protected virtual void OnDoHorizontalAutoFill(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction) { }
        protected virtual IEnumerable<IBrowsable> OnDoVerticalAutoFillOverwrite(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction, int rowCountInMarginGrid) { return Enumerable.Empty<IBrowsable>(); }
        protected virtual IEnumerable<IBrowsable> OnDoVerticalAutoFillInsert(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction) { return Enumerable.Empty<IBrowsable>(); }
    }
}
