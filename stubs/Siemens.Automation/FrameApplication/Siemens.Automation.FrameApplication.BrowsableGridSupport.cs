// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.BrowsableGridSupport (outside host).
namespace Siemens.Automation.FrameApplication.BrowsableGridSupport
{
    [System.Flags]
    public enum GridParts { Body = 1 << 0, ColumnHeader = 1 << 1, Header = 1 << 2, RowHeader = 1 << 3 }
    public partial interface IBrowsingSupport { }
    public partial interface IColumnSupport { }
    public partial interface ICustomViewDataSupport { }
    public partial interface IInitializationSupport { }
    public partial class StandardBrowsableProvider { }
    public partial class StandardColumnSupport { }
    public partial class StandardContextMenuSupport { }
    public partial class StandardDragDropSupport { }
    public partial class StandardSortingSupport { }
    public partial class StandardSupportCreatorProvider { }
    public partial class StandardToolTipSupport { }
    public enum ViewDataStructure { Direct, RowHeaderColumn, Subtype, Tree }
}
