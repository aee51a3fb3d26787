// Stand-in for the engineering platform's Siemens.Automation.UI.Controls.Grid (outside host).
namespace Siemens.Automation.UI.Controls.Grid
{
    public partial class AbstractInitializationSupport { }
    public enum Alignment { Left, MiddleCenter }
    public partial class BrowsableGridColumnInfo { }
    public static partial class BrowsableGridCreator { }
    [System.Flags]
    public enum BrowsableGridStates { All = 1 << 0, ColumnFreeze = 1 << 1, ColumnOrder = 1 << 2, ColumnSize = 1 << 3, ColumnState = 1 << 4, ColumnsWidth = 1 << 5, Filter = 1 << 6, Layout = 1 << 7, SortOrder = 1 << 8 }
    public partial class CellEditor { }
    public partial class CellPaintEventArgs : System.EventArgs { }
    public partial class CellPainter { }
    public partial class CheckBoxCellPainter : global::Siemens.Automation.UI.Controls.Grid.CellPainter { }
    public partial class Column { }
    public enum ColumnDisplayStyle { ForceDescription, Image, NameAndDescription }
    public partial class ColumnHeaderPainter { }
    public delegate void ColumnSortOrderEventHandler(object sender, global::Siemens.Automation.Basics.Browsing.SortEventArgs e);
    public partial class ComboBoxCellEditor : global::Siemens.Automation.UI.Controls.Grid.CellEditor { }
    public partial class ComboBoxCellPainter : global::Siemens.Automation.UI.Controls.Grid.CellPainter { }
    public partial class Grid : System.Windows.Forms.Control { }
    public partial class GridSelectionProvider : global::Siemens.Automation.CommonServices.LocalSelectionProvider { }
    public partial class GridToolTipInfoEventArgs : System.EventArgs { }
    public partial interface IAreaData { }
    public partial interface IBrowsableGridStandardCopyHandler { }
    public partial interface IBrowsableGridStandardPasteHandler { }
    public partial interface IBrowsableGridStateHandler { }
    public partial interface ICellDescriptionFactory { }
    public partial interface IColumnAccess { }
    public partial interface IGrid : global::Siemens.Automation.UI.Controls.Grid.IGridStructure { }
    public partial interface IGridColumnHeader { }
    public partial interface IGridPartSensitiveSupport { }
    public partial interface IGridRowHeader { }
    public partial interface IGridStockLayout { }
    public partial interface IGridStructure { }
    public partial interface IGridTreeListView { }
    public partial interface IRowAccess { }
    public partial interface IRowHierarchyStateChangeEvents { }
    public partial interface IRowReorderSupport { }
    public partial interface IViewData { }
    public partial class ImageCellPainter : global::Siemens.Automation.UI.Controls.Grid.CellPainter { }
    public partial class InitializationEventArgs : System.EventArgs { }
    public partial class LineNumberCellDescriptionFactory { }
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public partial class PropertyGridAccessibilityAttribute : System.Attribute {
        public PropertyGridAccessibilityAttribute(bool accessible) { }
    }
    public partial class Row { }
    public partial class RowHierarchyStateChangeEventArgs : System.EventArgs { }
    public enum SelectionMode { ScrollOffsetBack, SingleColumn }
    public partial class StringCellEditor : global::Siemens.Automation.UI.Controls.Grid.CellEditor { }
    public partial class StringCellPainter : global::Siemens.Automation.UI.Controls.Grid.CellPainter { }
    public partial class ViewData { }
    public enum ViewMode { Edit, Horizontal, Standard, VirtualTable }
}
