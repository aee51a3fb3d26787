// Stand-in for the engineering platform's Siemens.Automation.Basics.Browsing (outside host).
namespace Siemens.Automation.Basics.Browsing
{
    public partial class AbstractSupportCreatorProvider { }
    public partial class BaseTargetData { }
    public partial class AndFilter { }
    public partial class BrowsableChangedEventArgsWithPosition { }
    public delegate void BrowsableChangedEventHandler(object sender, global::Siemens.Automation.Basics.Browsing.BrowsableChangedEventArgsWithPosition e);
    public partial class BrowsableCollection : global::Siemens.Automation.Basics.Browsing.IBrowsableCollection { }
    public enum BrowsableCollectionBehavior { All, AllowIndexedAccess, AttachToParent, ClientLifetimeUpdated, Default, DefaultBehavior, Disabled, DoNotCreateCollection, Dynamic, ExcludeNonPersistedObjects, ForceRequestOnlyOriginElement, GuiLists, Immutable, IncludeNonPersistedObjects, Independent, KeepFiltered, Lazy, Live, Loaded, NoChanges, NonEmptyNonReadonly, None, Normal, NotPersistent, Optimized, OptimizedContainsIndexOf, PreserveState, QueryOnGetRelated, RaiseBrowsableRelationChanged, ReadOnly, Readonly, ReferenceAllTarget, Sort, SortAndFilter, SortByBrowsableOrder, Standard, Static, StrongCollection, TreeAndFlatListDeferred, Unsorted, WeakCollection }
    public partial class BrowsableCollectionChangedEventArgs : System.EventArgs { }
    public delegate void BrowsableCollectionChangedEventHandler(object sender, global::Siemens.Automation.Basics.Browsing.BrowsableCollectionChangedEventArgs e);
    public partial class BrowsableCollectionContainer { }
    public partial class BrowsableCollectionEventArgs : System.EventArgs { }
    public partial class BrowsableCollectionSimpleContainer { }
    public partial class BrowsableTypeChangedEventArgs : System.EventArgs { }
    public partial class BrowsingAttributeReference { }
    public partial class BrowsingConstant { }
    public partial class BrowsingContext { }
    public partial class BrowsingContextData { }
    public partial class BrowsingInputExpression { }
    public partial class BrowsingSorter { }
    public partial class CheckedStateChangedEventArgs : System.EventArgs { }
    public enum CheckedStateChangedReason { Add, Remove }
    public partial class DebugCollectionsException : System.Exception { }
    public partial class EqualsFilter { }
    public partial class ExecuteResult<T> { }
    public enum Features { Styleguide }
    public partial class GenericFilter { }
    public partial class HasLinksFilter { }
    public partial interface IAttribute { }
    public partial interface IBrowsable { }
    public partial interface IBrowsableCollection { }
    public partial interface IBrowsableCollectionEvents { }
    public partial interface IBrowsableEvents { }
    public partial interface IBrowsableExtender { }
    public partial interface IBrowsableTypeInfo { }
    public partial interface IBrowsingAttributes { }
    public partial interface IBrowsingExpression { }
    public partial interface IBrowsingFilter { }
    public partial interface IBrowsingSorter { }
    public partial interface IDialogFrame { }
    public partial interface IDomainContext { }
    public partial interface IEditableEmptyRowOperations { }
    public partial interface IExpressionTreeGenerator { }
    public partial interface IGridRefresher { }
    public partial interface ISortingSupport { }
    public partial interface IStaticCachedReverseBrowser { }
    public partial interface IToolTipSupport { }
    public partial class InstanceNotFoundException : System.Exception { }
    public partial class NotFilter { }
    public partial class NullSorter { }
    public partial class OrFilter { }
    public enum SortDirection { Ascending, Descending }
    public partial class SortEventArgs : System.EventArgs { }
    public partial struct SortOrder { }
    public partial class StandardBrowsingSupport { }
    public partial class StartsWithFilter { }
    [System.Flags]
    public enum Supports { AdditionalGridAspects = 1 << 0, AutoFill = 1 << 1, ClearSelectionWhenLeaveGrid = 1 << 2, ColumnHeader = 1 << 3, ColumnOrder = 1 << 4, ColumnWidth = 1 << 5, ContextMenu = 1 << 6, CreateRowSupport = 1 << 7, CustomViewData = 1 << 8, CutnPasteCellSupport = 1 << 9, CutnPasteRowSupport = 1 << 10, DataBinding = 1 << 11, DeleteRowSupport = 1 << 12, EditCellSupport = 1 << 13, Filtering = 1 << 14, Initialize = 1 << 15, MultiSelect = 1 << 16, ObjectSelection = 1 << 17, RowReorder = 1 << 18, ScrollBars = 1 << 19, SelectColumnSupport = 1 << 20, Sorting = 1 << 21, SupportCellFactory = 1 << 22, SupportCellFontFactory = 1 << 23, SupportCellUpdate = 1 << 24, SupportRowFactory = 1 << 25, ToolTip = 1 << 26, UseOfCommandsIsSupported = 1 << 27 }
    public partial class TargetTypeFilter { }
}
