// Stand-in for the engineering platform's Siemens.Automation.Basics.Browsing (outside host): members the parts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.Basics.Browsing
{
    public partial interface IBrowsable
    {
        IBrowsableTypeInfo GetBrowsableType();
        IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter = null, IBrowsingSorter sorter = null, string[] preloadAttributes = null, BrowsableCollectionBehavior collectionBehavior = BrowsableCollectionBehavior.Default);
        bool IsLink { get; }
        bool IsDeleted { get; }
        bool SupportsMultiRelationQuery { get; }
    }

    public partial interface IBrowsableTypeInfo
    {
        string TypeName { get; }
        IBrowsableTypeInfo[] GetBaseTypes();
        ImageResource GetIcon();
        MultiLanguageString GetLocalizedAttributeName(string attributeName);
        MultiLanguageString GetLocalizedTypeName(bool plural);
        string GetNameOfNameAttribute();
    }

    public partial interface IBrowsableExtender
    {
        IBrowsableCollection GetRelatedObjects(string relationName, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior);
    }

    public partial interface IBrowsableCollection : ICollection, IDisposable
    {
        BrowsableCollectionBehavior Behavior { get; }
        IBrowsable this[int index] { get; }
        int PageSize { get; set; }
        bool Contains(IBrowsable value);
        int IndexOf(IBrowsable value);
        void Refresh();
        bool ApplyFilter(IBrowsingFilter filter);
        bool ApplySorter(IBrowsingSorter sorter);
        IBrowsingFilter CloneFilter();
        IBrowsingSorter CloneSorter();
        string[] GetPreloadAttributes();
        void SetPreloadAttributes(string[] value);
    }

    public static partial class BrowsingExtensions
    {
        public static void Add(this IBrowsableCollection collection, IBrowsable browsable)
        {
            var list = collection as BrowsableCollection;
            if (list == null)
            {
                throw new NotSupportedException("The collection cannot be changed.");
            }
            list.Add(browsable);
        }

        public static T GetService<T>(this IBrowsable browsable) where T : class
        {
            var provider = browsable as IServiceProvider;
            return provider == null ? null : provider.GetService(typeof(T)) as T;
        }

        public static bool IsTypeOf(this IBrowsableTypeInfo type, string typeName)
        {
            return type != null && (type.TypeName == typeName || (type.GetBaseTypes() ?? new IBrowsableTypeInfo[0]).Any(b => b.IsTypeOf(typeName)));
        }
    }

    public partial interface IBrowsableCollectionEvents
    {
        event BrowsableCollectionChangedEventHandler CollectionChangedEvent;
    }

    public partial interface IBrowsableEvents
    {
        event BrowsableChangedEventHandler ObjectChangedEvent;
        event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent;
    }

    public partial interface IBrowsingFilter
    {
        Guid FilterId { get; }
        IBrowsingFilter Clone();
        object GetExpressionTree(IExpressionTreeGenerator treeGenerator);
        bool MatchesFilter(IBrowsable browsable);
    }

    public partial interface IBrowsingSorter : IComparer
    {
        IBrowsingSorter Clone();
        SortOrder[] GetSortOrders();
    }

    public partial interface IBrowsingExpression
    {
        object Evaluate(IBrowsable browsable);
    }

    public partial interface IDomainContext : IServiceProvider
    {
        IBrowsableCollection AdditionalModelContent { get; }
        NameObjectCollection Arguments { get; }
        IBrowsableTypeInfo BrowsableType { get; }
        NameObjectCollection MacroRecordingArguments { get; }
        IBrowsableCollection ModelContent { get; }
        IBrowsable ModelParent { get; }
        IBrowsable ModelProperties { get; }
        IBrowsable ModelRepresentation { get; }
    }

    public partial interface IExpressionTreeGenerator
    {
        object AndOperation(object leftOperand, object rightOperand);
        object AttributeReferenceOperation(string attributeName);
        object BitmaskMatchOperation(string attributeName, object value);
        object ChooseFunctionOperation(object candidate, object first, object second);
        object ConstantOperation(object value);
        object ContainsOperation(string attributeName, object value, bool ignoreCase);
        object DeviceIndependentOperation(object operand);
        object EqualsOperation(object expression, object value, bool ignoreCase);
        object EqualsOperation(string attributeName, object value, bool ignoreCase);
        object GreaterThanOperation(string attributeName, object value, bool ignoreCase);
        object HasAttributeFunctionOperation(string attributeName);
        object HasLinksOperation(string relationName);
        object IncludeTextualReferencesOperation(object operand);
        object IsTypeOfFunctionOperation(string typeName);
        object LessThanOperation(string attributeName, object value, bool ignoreCase);
        object LinkedObjectOperation(string relationName, IBrowsable linkedObject);
        object LinkedObjectOperation(string relationName, IBrowsable[] linkedObjects);
        object MustCallMatchesFilter(object operand);
        object NotOperation(object operand);
        object OrOperation(object leftOperand, object rightOperand);
        object ParameterOperation(string name, object value);
        object RankValueFunctionOperation(object candidate, IList<object> rankValues);
        object RelationOperation(string relationName, object operand);
        object RelationOperation(string relationName, object operand, string[] typeNames, RelationOperationFlags flags);
        object StartsWithOperation(string attributeName, object value, bool ignoreCase);
        object SwitchFunctionOperation(object candidate, object defaultValue, IList<object> pairs);
        object TargetTypeOperation(string targetTypeName);
        object TypeConditionalFilterOperation(string targetTypeName, object expression);
        object TypeNameFunctionOperation();
    }

    public partial interface IDialogFrame
    {
        event EventHandler<DialogFrameButtonEventArgs> ButtonPressed;
        void Show();
    }

    public partial interface IStaticCachedReverseBrowser
    {
        IBrowsable[] GetPath(IBrowsable browsable);
    }

    public partial interface IAttribute
    {
        string Name { get; }
    }

    public partial class BrowsableCollection : IBrowsableCollectionEvents, IServiceProvider
    {
        private readonly List<IBrowsable> m_Items = new List<IBrowsable>();
        private IBrowsingFilter m_Filter;
        private IBrowsingSorter m_Sorter;
        private string[] m_PreloadAttributes = new string[0];

        public BrowsableCollection() : this(BrowsableCollectionBehavior.Default) { }
        public BrowsableCollection(BrowsableCollectionBehavior behavior) { Behavior = behavior; }
        public BrowsableCollection(IEnumerable browsables) : this(browsables, null, null, BrowsableCollectionBehavior.Default) { }
        public BrowsableCollection(IEnumerable browsables, BrowsableCollectionBehavior behavior) : this(browsables, null, null, behavior) { }
        public BrowsableCollection(IEnumerable browsables, IBrowsingSorter sorter, IBrowsingFilter filter, BrowsableCollectionBehavior behavior)
        {
            Behavior = behavior;
            if (browsables != null)
            {
                m_Items.AddRange(browsables.OfType<IBrowsable>());
            }
            m_Filter = filter;
            m_Sorter = sorter;
            Arrange();
        }

        public event BrowsableCollectionChangedEventHandler CollectionChangedEvent;

        public BrowsableCollectionBehavior Behavior { get; private set; }
        public bool IsDisposed { get; private set; }
        public int PageSize { get; set; }
        public int Count { get { return m_Items.Count; } }
        public IBrowsable this[int index] { get { return m_Items[index]; } }
        object ICollection.SyncRoot { get { return ((ICollection)m_Items).SyncRoot; } }
        bool ICollection.IsSynchronized { get { return false; } }

        public bool Add(IBrowsable browsable)
        {
            if (browsable == null || (m_Filter != null && !m_Filter.MatchesFilter(browsable)))
            {
                return false;
            }
            m_Items.Add(browsable);
            Arrange();
            OnChanged(new BrowsableCollectionEventArgs(browsable, -1, m_Items.IndexOf(browsable)));
            return true;
        }

        public void Add(ICollection browsables, bool notify)
        {
            foreach (var browsable in browsables.OfType<IBrowsable>())
            {
                m_Items.Add(browsable);
            }
            Arrange();
            if (notify)
            {
                OnChanged(null);
            }
        }

        public void Insert(int index, IBrowsable browsable)
        {
            m_Items.Insert(index, browsable);
            OnChanged(new BrowsableCollectionEventArgs(browsable, -1, index));
        }

        public bool Remove(IBrowsable browsable)
        {
            int index = m_Items.IndexOf(browsable);
            if (index < 0)
            {
                return false;
            }
            m_Items.RemoveAt(index);
            OnChanged(new BrowsableCollectionEventArgs(browsable, index, -1));
            return true;
        }

        public void Clear()
        {
            m_Items.Clear();
            OnChanged(null);
        }

        public bool Contains(IBrowsable value) { return m_Items.Contains(value); }
        public int IndexOf(IBrowsable value) { return m_Items.IndexOf(value); }
        public void Refresh() { Arrange(); OnChanged(null); }

        public bool ApplyFilter(IBrowsingFilter filter)
        {
            m_Filter = filter;
            if (filter != null)
            {
                m_Items.RemoveAll(b => !filter.MatchesFilter(b));
            }
            OnChanged(null);
            return true;
        }

        public bool ApplySorter(IBrowsingSorter sorter)
        {
            m_Sorter = sorter;
            Arrange();
            OnChanged(null);
            return true;
        }

        public IBrowsingFilter CloneFilter() { return m_Filter == null ? null : m_Filter.Clone(); }
        public IBrowsingSorter CloneSorter() { return m_Sorter == null ? null : m_Sorter.Clone(); }
        public string[] GetPreloadAttributes() { return m_PreloadAttributes; }
        public void SetPreloadAttributes(string[] value) { m_PreloadAttributes = value ?? new string[0]; }

        public virtual object GetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)m_Items).CopyTo(array, index); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                m_Items.Clear();
            }
            IsDisposed = true;
        }

        private void Arrange()
        {
            if (m_Sorter != null)
            {
                var sorted = m_Items.OrderBy(b => b, Comparer<IBrowsable>.Create((x, y) => m_Sorter.Compare(x, y))).ToList();
                m_Items.Clear();
                m_Items.AddRange(sorted);
            }
        }

        private void OnChanged(BrowsableCollectionEventArgs hint)
        {
            var handler = CollectionChangedEvent;
            if (handler != null)
            {
                handler(this, hint == null ? new BrowsableCollectionChangedEventArgs(new BrowsableCollectionEventArgs[0]) : new BrowsableCollectionChangedEventArgs(hint));
            }
        }
    }

    public partial class BrowsableCollectionEventArgs
    {
        public BrowsableCollectionEventArgs(IBrowsable obj, int oldIndex, int newIndex)
        {
            Object = obj;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
        public IBrowsable Object { get; private set; }
        public int OldIndex { get; private set; }
        public int NewIndex { get; private set; }
    }

    public partial class BrowsableCollectionChangedEventArgs
    {
        public BrowsableCollectionChangedEventArgs(params BrowsableCollectionEventArgs[] hints) : this((IEnumerable<BrowsableCollectionEventArgs>)hints) { }
        public BrowsableCollectionChangedEventArgs(IEnumerable<BrowsableCollectionEventArgs> hints)
        {
            Hints = hints == null ? new List<BrowsableCollectionEventArgs>() : hints.ToList();
        }
        public IList<BrowsableCollectionEventArgs> Hints { get; private set; }
    }

    public partial class BrowsableChangedEventArgsWithPosition : EventArgs
    {
        public BrowsableChangedEventArgsWithPosition(IBrowsable browsable, string propertyName, object value, int oldIndex, int newIndex)
        {
            Browsable = browsable;
            PropertyName = propertyName;
            Value = value;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
        public IBrowsable Browsable { get; private set; }
        public string PropertyName { get; private set; }
        public object Value { get; private set; }
        public int OldIndex { get; private set; }
        public int NewIndex { get; private set; }
    }

    public partial class BrowsableCollectionContainer : BrowsableCollection
    {
        private readonly List<IBrowsableCollection> m_Collections = new List<IBrowsableCollection>();
        public BrowsableCollectionContainer(BrowsableCollectionBehavior behavior) : base(behavior) { }
        public void AddCollection(IBrowsableCollection collection, bool ownsCollection)
        {
            m_Collections.Add(collection);
            foreach (IBrowsable browsable in collection)
            {
                Add(browsable);
            }
        }
        public int CountCollections { get { return m_Collections.Count; } }
        public IBrowsableCollection GetCollection(int index) { return m_Collections[index]; }
    }

    public partial class BrowsableCollectionSimpleContainer : BrowsableCollectionContainer
    {
        public BrowsableCollectionSimpleContainer(BrowsableCollectionBehavior behavior) : base(behavior) { }
    }

    // A value: a default or parameterless SortOrder names no attribute (callers test AttributeName for null).
    public partial struct SortOrder
    {
        public SortOrder(string attributeName, SortDirection sortDirection)
        {
            AttributeName = attributeName;
            Direction = sortDirection;
        }
        public string AttributeName { get; set; }
        public SortDirection Direction { get; set; }
    }

    public partial class BrowsingSorter : IBrowsingSorter
    {
        private readonly SortOrder[] m_SortOrders;
        public BrowsingSorter(params SortOrder[] sortOrders) { m_SortOrders = sortOrders ?? new SortOrder[0]; }
        public SortOrder[] GetSortOrders() { return m_SortOrders; }
        public IBrowsingSorter Clone() { return new BrowsingSorter((SortOrder[])m_SortOrders.Clone()); }
        public int Compare(object x, object y)
        {
            foreach (var order in m_SortOrders)
            {
                int result = Comparer.Default.Compare(Key(x, order.AttributeName), Key(y, order.AttributeName));
                if (result != 0)
                {
                    return order.Direction == SortDirection.Descending ? -result : result;
                }
            }
            return 0;
        }

        private static object Key(object browsable, string attributeName)
        {
            object value = BrowsingAttributeReference.GetAttributeValue(browsable as IBrowsable, attributeName);
            return value is IComparable ? value : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public partial class NullSorter : IBrowsingSorter
    {
        public SortOrder[] GetSortOrders() { return new SortOrder[0]; }
        public IBrowsingSorter Clone() { return new NullSorter(); }
        public int Compare(object x, object y) { return 0; }
    }

    public abstract partial class GenericFilter : IBrowsingFilter
    {
        protected GenericFilter() { FilterId = Guid.NewGuid(); }
        public Guid FilterId { get; private set; }
        protected abstract bool MatchesFilter(IBrowsable browsable);
        protected virtual IBrowsingFilter Clone()
        {
            return (GenericFilter)MemberwiseClone();
        }
        protected virtual object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return treeGenerator.MustCallMatchesFilter(this);
        }
        protected void CloneGuid(GenericFilter clone) { clone.FilterId = FilterId; }
        bool IBrowsingFilter.MatchesFilter(IBrowsable browsable) { return MatchesFilter(browsable); }
        IBrowsingFilter IBrowsingFilter.Clone() { return Clone(); }
        object IBrowsingFilter.GetExpressionTree(IExpressionTreeGenerator treeGenerator) { return GetExpressionTree(treeGenerator); }
    }

    public partial class EqualsFilter : GenericFilter
    {
        private readonly string m_AttributeName;
        private readonly object m_Value;
        private readonly bool m_IgnoreCase;
        public EqualsFilter(string attributeName, object value, bool ignoreCase)
        {
            m_AttributeName = attributeName;
            m_Value = value;
            m_IgnoreCase = ignoreCase;
        }
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            object actual = BrowsingAttributeReference.GetAttributeValue(browsable, m_AttributeName);
            if (m_Value is string && actual != null)
            {
                return string.Compare(actual.ToString(), (string)m_Value, m_IgnoreCase, CultureInfo.CurrentCulture) == 0;
            }
            return Equals(actual, m_Value);
        }
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return treeGenerator.EqualsOperation(m_AttributeName, m_Value, m_IgnoreCase);
        }
    }

    public partial class StartsWithFilter : GenericFilter
    {
        private readonly string m_AttributeName;
        private readonly string m_Value;
        private readonly bool m_IgnoreCase;
        public StartsWithFilter(string attributeName, string value, bool ignoreCase)
        {
            m_AttributeName = attributeName;
            m_Value = value ?? string.Empty;
            m_IgnoreCase = ignoreCase;
        }
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            object actual = BrowsingAttributeReference.GetAttributeValue(browsable, m_AttributeName);
            return actual != null && actual.ToString().StartsWith(m_Value, m_IgnoreCase, CultureInfo.CurrentCulture);
        }
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return treeGenerator.StartsWithOperation(m_AttributeName, m_Value, m_IgnoreCase);
        }
    }

    public partial class TargetTypeFilter : GenericFilter
    {
        private readonly string m_TargetTypeName;
        public TargetTypeFilter(string targetTypeName) { m_TargetTypeName = targetTypeName; }
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            return browsable != null && browsable.GetBrowsableType().IsTypeOf(m_TargetTypeName);
        }
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return treeGenerator.TargetTypeOperation(m_TargetTypeName);
        }
    }

    public partial class AndFilter : GenericFilter
    {
        private readonly IBrowsingFilter[] m_Filters;
        public AndFilter(params IBrowsingFilter[] filters) { m_Filters = filters ?? new IBrowsingFilter[0]; }
        protected override bool MatchesFilter(IBrowsable browsable) { return m_Filters.All(f => f.MatchesFilter(browsable)); }
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return m_Filters.Select(f => f.GetExpressionTree(treeGenerator)).Aggregate(treeGenerator.AndOperation);
        }
    }

    public partial class OrFilter : GenericFilter
    {
        private readonly IBrowsingFilter[] m_Filters;
        public OrFilter(params IBrowsingFilter[] filters) { m_Filters = filters ?? new IBrowsingFilter[0]; }
        protected override bool MatchesFilter(IBrowsable browsable) { return m_Filters.Any(f => f.MatchesFilter(browsable)); }
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return m_Filters.Select(f => f.GetExpressionTree(treeGenerator)).Aggregate(treeGenerator.OrOperation);
        }
    }

    public partial class NotFilter : GenericFilter
    {
        private readonly IBrowsingFilter m_Filter;
        public NotFilter(IBrowsingFilter filter) { m_Filter = filter; }
        protected override bool MatchesFilter(IBrowsable browsable) { return !m_Filter.MatchesFilter(browsable); }
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return treeGenerator.NotOperation(m_Filter.GetExpressionTree(treeGenerator));
        }
    }

    public partial class HasLinksFilter : GenericFilter
    {
        private readonly string m_RelationName;
        public HasLinksFilter(string relationName) { m_RelationName = relationName; }
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            var related = browsable.GetRelatedObjects(new[] { m_RelationName });
            return related != null && related.Count > 0;
        }
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return treeGenerator.HasLinksOperation(m_RelationName);
        }
    }

    public abstract partial class BrowsingInputExpression
    {
        public object Value { get; protected set; }
    }

    public partial class BrowsingConstant : BrowsingInputExpression, IBrowsingExpression
    {
        public BrowsingConstant(object value) { Value = value; }
        public object Evaluate(IBrowsable browsable) { return Value; }
    }

    public partial class BrowsingAttributeReference : IBrowsingExpression
    {
        public BrowsingAttributeReference(string attributeName) { AttributeName = attributeName; }
        public string AttributeName { get; private set; }
        public object Evaluate(IBrowsable browsable) { return GetAttributeValue(browsable, AttributeName); }

        internal static object GetAttributeValue(IBrowsable browsable, string attributeName)
        {
            var provider = browsable as IServiceProvider;
            var container = provider == null ? null : provider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
            if (container == null || attributeName == null || !container.Properties.Contains(attributeName))
            {
                return null;
            }
            var adapter = container[attributeName];
            return adapter == null ? null : adapter.PropertyValue;
        }
    }

    public partial class BrowsingContext
    {
        public BrowsingContext(string browserId, string[] viewNames)
        {
            BrowserId = browserId;
            ViewNames = viewNames;
        }
        public string BrowserId { get; private set; }
        public string[] ViewNames { get; private set; }
    }

    public partial class BrowsingContextData
    {
        public BrowsingContextData(IWorkingContext workingContext, IBrowsableCollection rootObjects, string browserId, string[] viewNames)
        {
            WorkingContext = workingContext;
            RootObjects = rootObjects;
            BrowserId = browserId;
            ViewNames = viewNames;
        }
        public IWorkingContext WorkingContext { get; private set; }
        public IBrowsableCollection RootObjects { get; private set; }
        public string BrowserId { get; private set; }
        public string[] ViewNames { get; private set; }
    }

    public partial class CheckedStateChangedEventArgs
    {
        public CheckedStateChangedEventArgs(CheckedStateChangedReason reason, IEnumerable<IBrowsable> toBeAdded, IEnumerable<IBrowsable> toBeRemoved)
        {
            CheckedStateChangedReason = reason;
            BrowsablesToBeAdded = toBeAdded ?? Enumerable.Empty<IBrowsable>();
            BrowsablesToBeRemoved = toBeRemoved ?? Enumerable.Empty<IBrowsable>();
        }
        public CheckedStateChangedReason CheckedStateChangedReason { get; private set; }
        public IEnumerable<IBrowsable> BrowsablesToBeAdded { get; private set; }
        public IEnumerable<IBrowsable> BrowsablesToBeRemoved { get; private set; }
    }

    public partial class ExecuteResult<T>
    {
        public ExecuteResult(T value, IDictionary<string, object> result)
        {
            Value = value;
            Result = result;
        }
        public T Value { get; private set; }
        public IDictionary<string, object> Result { get; private set; }
    }

    public partial class SortEventArgs
    {
        public SortEventArgs(Siemens.Automation.UI.Controls.Grid.Column sortColumn) { SortColumn = sortColumn; }
        public Siemens.Automation.UI.Controls.Grid.Column SortColumn { get; private set; }
    }

    public partial interface IGridRefresher
    {
        void Refresh(IBrowsable row);
    }

    public partial interface IEditableEmptyRowOperations
    {
        void InsertEmptyRowBefore(IBrowsable browsable);
        void InsertEmptyRowAfter(IBrowsable browsable);
        void DeleteEmptyRow(IBrowsable emptyRow);
    }

    public abstract partial class AbstractSupportCreatorProvider : IServiceProvider
    {
        private delegate T Factory<T>();

        public object GetService(Type serviceType)
        {
            if (serviceType == null || !serviceType.IsGenericType || serviceType.GetGenericTypeDefinition() != typeof(ISupportCreator<>))
            {
                return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
            }
            Type support = serviceType.GetGenericArguments()[0];
            Delegate factory = CreatorFor(support);
            return factory == null ? null : Activator.CreateInstance(typeof(SupportCreator<>).MakeGenericType(support), factory);
        }

        private Delegate CreatorFor(Type support)
        {
            if (support == typeof(Siemens.Automation.FrameApplication.BrowsableGridSupport.IInitializationSupport)) return new Factory<Siemens.Automation.FrameApplication.BrowsableGridSupport.IInitializationSupport>(OnCreateInitializationSupport);
            if (support == typeof(Siemens.Automation.FrameApplication.BrowsableGridSupport.IBrowsingSupport)) return new Factory<Siemens.Automation.FrameApplication.BrowsableGridSupport.IBrowsingSupport>(OnCreateBrowsingSupport);
            if (support == typeof(Siemens.Automation.FrameApplication.BrowsableGridSupport.ICustomViewDataSupport)) return new Factory<Siemens.Automation.FrameApplication.BrowsableGridSupport.ICustomViewDataSupport>(OnCreateCustomViewDataSupport);
            if (support == typeof(Siemens.Automation.FrameApplication.BrowsableGridSupport.IColumnSupport)) return new Factory<Siemens.Automation.FrameApplication.BrowsableGridSupport.IColumnSupport>(OnCreateColumnSupport);
            if (support == typeof(ISortingSupport)) return new Factory<ISortingSupport>(OnCreateSortingSupport);
            if (support == typeof(IToolTipSupport)) return new Factory<IToolTipSupport>(OnCreateToolTipSupport);
            if (support == typeof(IDragDropSupport)) return new Factory<IDragDropSupport>(OnCreateDragDropSupport);
            if (support == typeof(IContextMenuSupport)) return new Factory<IContextMenuSupport>(OnCreateContextMenuSupport);
            if (support == typeof(Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport.IEditableEmptyRowSupport)) return new Factory<Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport.IEditableEmptyRowSupport>(OnCreateEditableEmptyRowSupport);
            if (support == typeof(IAutoFillSupport)) return new Factory<IAutoFillSupport>(OnCreateAutoFillSupport);
            if (support == typeof(IFilteringSupport)) return new Factory<IFilteringSupport>(OnCreateFilteringSupport);
            if (support == typeof(Siemens.Automation.UI.Controls.Grid.IRowReorderSupport)) return new Factory<Siemens.Automation.UI.Controls.Grid.IRowReorderSupport>(OnCreateRowReorderSupport);
            return null;
        }

        protected virtual Siemens.Automation.FrameApplication.BrowsableGridSupport.IInitializationSupport OnCreateInitializationSupport() { return null; }
        protected virtual Siemens.Automation.FrameApplication.BrowsableGridSupport.IBrowsingSupport OnCreateBrowsingSupport() { return null; }
        protected virtual Siemens.Automation.FrameApplication.BrowsableGridSupport.ICustomViewDataSupport OnCreateCustomViewDataSupport() { return null; }
        protected virtual Siemens.Automation.FrameApplication.BrowsableGridSupport.IColumnSupport OnCreateColumnSupport() { return null; }
        protected virtual ISortingSupport OnCreateSortingSupport() { return null; }
        protected virtual IToolTipSupport OnCreateToolTipSupport() { return null; }
        protected virtual IDragDropSupport OnCreateDragDropSupport() { return null; }
        protected virtual IContextMenuSupport OnCreateContextMenuSupport() { return null; }
        protected virtual Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport.IEditableEmptyRowSupport OnCreateEditableEmptyRowSupport() { return null; }
        protected virtual IAutoFillSupport OnCreateAutoFillSupport() { return null; }
        protected virtual IFilteringSupport OnCreateFilteringSupport() { return null; }
        protected virtual Siemens.Automation.UI.Controls.Grid.IRowReorderSupport OnCreateRowReorderSupport() { return null; }

        private sealed class SupportCreator<T> : ISupportCreator<T>
        {
            private readonly Factory<T> m_Factory;
            public SupportCreator(Factory<T> factory) { m_Factory = factory; }
            public T Create() { return m_Factory(); }
        }
    }

    public partial class StandardBrowsingSupport : Siemens.Automation.FrameApplication.BrowsableGridSupport.IBrowsingSupport
    {
        private IBrowsableCollection m_RootObjects;

        public StandardBrowsingSupport(IBrowsable rootObjectsParent, Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData.IBrowsableProvider browsableProvider, Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewDataStructure viewDataStructure)
        {
            RootObjectsParent = rootObjectsParent;
            BrowsableProvider = browsableProvider;
            ViewDataStructure = viewDataStructure;
        }

        public IBrowsable RootObjectsParent { get; private set; }
        public Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData.IBrowsableProvider BrowsableProvider { get; private set; }
        public Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewDataStructure ViewDataStructure { get; private set; }

        public IBrowsableCollection RootObjects
        {
            get { return m_RootObjects ?? (m_RootObjects = BrowsableProvider.GetChildren(RootObjectsParent)); }
        }

        public void SetSorter(IBrowsingSorter sorter)
        {
            BrowsableProvider.Sorter = sorter;
            RootObjects.ApplySorter(sorter);
        }

        public void SetFilter(IBrowsingFilter filter)
        {
            BrowsableProvider.Filter = filter;
            RootObjects.ApplyFilter(filter);
        }
    }
}
