/*
 * Presents a source browsable collection through a converter, an optional filter and an optional
 * sorter, and keeps that view current while the source changes. Content holds the converted,
 * matching items in display order. Shadow mirrors the source with one Entry per source item,
 * tracking the converted object and whether it is shown. Source change hints are deferred through
 * the operation monitor and replayed against Shadow. UpdateContent re-places each affected Entry
 * in Content, and one CollectionChanged event then lists the moves. Entries also watch the
 * properties the filter and sorter read, so a property change can move, remove or add an item. A
 * NoChanges source gets no shadow and accepts no subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class WrappedBrowsableCollection :
        IServiceProvider, IBrowsableCollection, IBrowsableCollectionEvents, IBrowsableEvents,
        IComparer<IBrowsable>, IExpressionTreeGenerator
    {
        private IBrowsableCollection m_Source;
        private Converter<IBrowsable, IBrowsable> m_Converter;

        /// <summary>
        /// Attribute names read by the filter and sorter, gathered in BuildCollection; each Entry
        /// subscribes to PropertyChanged on these properties of its object.
        /// </summary>
        private string[] m_EventProperties;
        private IBrowsingFilter m_Filter;
        private IBrowsingSorter m_Sorter;

        /// <summary>
        /// One Entry per source item in source order, or null for a source that never changes; its
        /// positions line up with the indices carried by source hints.
        /// </summary>
        private PEArray<Entry> m_Shadow;
        /// <summary>
        /// Converted items that passed the filter, in display order; the indexer, Count and
        /// enumeration all read from this.
        /// </summary>
        private PEArray<IBrowsable> m_Content;

        private BrowsableCollectionChangedEventHandler m_CollectionChanged;
        private BrowsableChangedEventHandler m_ObjectChanged;
        private OperationMonitor m_Monitor;

        public WrappedBrowsableCollection(IBrowsableCollection source, Converter<IBrowsable, IBrowsable> converter,
                                          IBrowsingFilter filter, IBrowsingSorter sorter,
                                          IWorkingContext workingContext)
        {
            m_Source = source;
            // A null converter falls back to Identity, so items pass through unchanged.
            m_Converter = converter ?? Identity;
            m_Filter = filter;
            m_Sorter = sorter;

            m_Monitor = OperationMonitor.Load(workingContext);

            // Only changeable sources are subscribed to; a NoChanges source is read once in
            // BuildCollection.
            if (m_Source.Behavior != BrowsableCollectionBehavior.NoChanges)
            {
                ((IBrowsableCollectionEvents)m_Source).CollectionChangedEvent += Source_CollectionChangedEvent;
            }

            BuildCollection();
        }

        #region Release

        /// <summary>
        /// Disconnects every Entry from its adapters and monitors, disposes the wrapped source, and
        /// drops subscribers so later notifications reach no one.
        /// </summary>
        public void Dispose()
        {
            ReleaseCollection();
            m_Source.Dispose();

            m_CollectionChanged = null;
            m_ObjectChanged = null;
        }

        #endregion
        #region IServiceProvider

        public object GetService(Type serviceType)
        {
            // Returns itself for the two event interfaces and null for every other type.
            if (serviceType == typeof(IBrowsableCollectionEvents) || serviceType == typeof(IBrowsableEvents))
            {
                return this;
            }
            return null;
        }

        #endregion
        #region IExtendedBrowsableCollection

        /// <summary>
        /// Rebuilds only when the new filter differs by Equals from the current one; the result is
        /// always true.
        /// </summary>
        public bool ApplyFilter(IBrowsingFilter filter)
        {
            if (!Equals(m_Filter, filter))
            {
                m_Filter = filter;
                Refresh();
            }
            return true;
        }

        public bool ApplySorter(IBrowsingSorter sorter)
        {
            if (!Equals(m_Sorter, sorter))
            {
                m_Sorter = sorter;
                Refresh();
            }
            return true;
        }

        #endregion
        #region IBrowsableCollection

        public BrowsableCollectionBehavior Behavior
        {
            get { return m_Source.Behavior; }
        }

        public IBrowsingFilter CloneFilter()
        {
            if (m_Filter == null)
            {
                return null;
            }
            return m_Filter.Clone();
        }

        public IBrowsingSorter CloneSorter()
        {
            if (m_Sorter == null)
            {
                return null;
            }
            return m_Sorter.Clone();
        }

        public bool Contains(IBrowsable value)
        {
            return IndexOf(value) >= 0;
        }

        /// <summary>
        /// Matches by Equals, unlike FindContentIndex, which looks for the exact reference.
        /// </summary>
        public int IndexOf(IBrowsable value)
        {
            if (value != null)
            {
                for (int i = 0; i < m_Content.Count; i++)
                {
                    if (value.Equals(m_Content[i]))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Paging is not supported: the size reads as zero and assignments are ignored.
        /// </summary>
        public int PageSize
        {
            get { return 0; }
            set { }
        }

        public string[] GetPreloadAttributes()
        {
            return null;
        }

        public void SetPreloadAttributes(string[] value)
        {
        }

        #endregion
        #region IExtendedCollection

        /// <summary>
        /// Full rebuild: entries are disconnected, shadow and content are recreated, and listeners
        /// get null hints, the same form UpdateSource treats as a full refresh.
        /// </summary>
        public void Refresh()
        {
            ReleaseCollection();
            BuildCollection();
            OnCollectionChanged(null);
        }

        #endregion
        #region IList

        public IBrowsable this[int index]
        {
            get { return m_Content[index]; }
        }

        #endregion
        #region ICollection

        public void CopyTo(Array array, int index)
        {
            // The target must be an IBrowsable array, otherwise the cast throws
            // InvalidCastException.
            m_Content.CopyTo((IBrowsable[])array, index);
        }

        public int Count
        {
            get { return m_Content.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        #endregion
        #region IEnumerable

        public IEnumerator GetEnumerator()
        {
            return m_Content.GetEnumerator();
        }

        #endregion
        #region IBrowsableCollectionEvents

        /// <summary>
        /// Handlers added while the source is NoChanges are dropped, since this collection would
        /// never raise the event.
        /// </summary>
        public event BrowsableCollectionChangedEventHandler CollectionChangedEvent
        {
            add
            {
                if (m_Source.Behavior != BrowsableCollectionBehavior.NoChanges)
                {
                    m_CollectionChanged += value;
                }
            }
            remove
            {
                m_CollectionChanged -= value;
            }
        }

        #endregion
        #region IBrowsableEvents

        public event BrowsableChangedEventHandler ObjectChangedEvent
        {
            add
            {
                if (m_Source.Behavior != BrowsableCollectionBehavior.NoChanges)
                {
                    m_ObjectChanged += value;
                }
            }
            remove
            {
                m_ObjectChanged -= value;
            }
        }

        /// <summary>
        /// Type change notifications are not supported; subscriptions are accepted and ignored.
        /// </summary>
        public event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent
        {
            add
            {
            }
            remove
            {
            }
        }

        #endregion
        #region IComparer<IBrowsable>

        /// <summary>
        /// Used by Sort and BinarySearch on content; the sorter must implement the non-generic
        /// IComparer or the cast throws.
        /// </summary>
        int IComparer<IBrowsable>.Compare(IBrowsable x, IBrowsable y)
        {
            return ((IComparer)m_Sorter).Compare(x, y);
        }

        #endregion
        #region IExpressionTreeGenerator

        /// <summary>
        /// The filter's expression tree is walked with this generator only to collect attribute
        /// names. Comparisons on an attribute yield a one-element array, And and Or merge both
        /// sides, and Not and the other wrappers pass their operand through. Everything else yields
        /// null and adds nothing.
        /// </summary>
        object IExpressionTreeGenerator.AndOperation(object leftOperand, object rightOperand)
        {
            return Combine(leftOperand as string[], rightOperand as string[]);
        }

        object IExpressionTreeGenerator.BitmaskMatchOperation(string attributeName, object value)
        {
            return new[] { attributeName };
        }

        object IExpressionTreeGenerator.ConstantOperation(object value)
        {
            return null;
        }

        object IExpressionTreeGenerator.ContainsOperation(string attributeName, object value, bool ignoreCase)
        {
            return new[] { attributeName };
        }

        object IExpressionTreeGenerator.DeviceIndependentOperation(object operand)
        {
            return operand;
        }

        object IExpressionTreeGenerator.EqualsOperation(string attributeName, object value, bool ignoreCase)
        {
            return new[] { attributeName };
        }

        object IExpressionTreeGenerator.GreaterThanOperation(string attributeName, object value, bool ignoreCase)
        {
            return new[] { attributeName };
        }

        object IExpressionTreeGenerator.HasLinksOperation(string relationName)
        {
            return null;
        }

        object IExpressionTreeGenerator.IncludeTextualReferencesOperation(object operand)
        {
            return operand;
        }

        object IExpressionTreeGenerator.LessThanOperation(string attributeName, object value, bool ignoreCase)
        {
            return new[] { attributeName };
        }

        object IExpressionTreeGenerator.LinkedObjectOperation(string relationName, IBrowsable[] linkedObjects)
        {
            return null;
        }

        object IExpressionTreeGenerator.LinkedObjectOperation(string relationName, IBrowsable linkedObject)
        {
            return null;
        }

        object IExpressionTreeGenerator.MustCallMatchesFilter(object operand)
        {
            return operand;
        }

        /// <summary>
        /// A negated condition still depends on the same attributes, so the operand's names are
        /// kept.
        /// </summary>
        object IExpressionTreeGenerator.NotOperation(object operand)
        {
            return operand;
        }

        object IExpressionTreeGenerator.OrOperation(object leftOperand, object rightOperand)
        {
            return Combine(leftOperand as string[], rightOperand as string[]);
        }

        object IExpressionTreeGenerator.ParameterOperation(string name, object value)
        {
            return null;
        }

        /// <summary>
        /// Relation-based conditions contribute no attribute names, so changes behind a relation
        /// are not watched.
        /// </summary>
        object IExpressionTreeGenerator.RelationOperation(string relationName, object operand, string[] typeNames, RelationOperationFlags flags)
        {
            return null;
        }

        object IExpressionTreeGenerator.RelationOperation(string relationName, object operand)
        {
            return null;
        }

        object IExpressionTreeGenerator.StartsWithOperation(string attributeName, object value, bool ignoreCase)
        {
            return new[] { attributeName };
        }

        object IExpressionTreeGenerator.TargetTypeOperation(string targetTypeName)
        {
            return null;
        }

        object IExpressionTreeGenerator.TypeConditionalFilterOperation(string targetTypeName, object expression)
        {
            return null;
        }

        object IExpressionTreeGenerator.AttributeReferenceOperation(string attributeName)
        {
            return new[] { attributeName };
        }

        object IExpressionTreeGenerator.ChooseFunctionOperation(object candidate, object first, object second)
        {
            return null;
        }

        object IExpressionTreeGenerator.EqualsOperation(object expression, object value, bool ignoreCase)
        {
            return null;
        }

        object IExpressionTreeGenerator.RankValueFunctionOperation(object candidate, IList<object> rankValues)
        {
            return null;
        }

        object IExpressionTreeGenerator.SwitchFunctionOperation(object candidate, object defaultValue, IList<object> pairs)
        {
            return null;
        }

        object IExpressionTreeGenerator.TypeNameFunctionOperation()
        {
            return null;
        }

        object IExpressionTreeGenerator.IsTypeOfFunctionOperation(string typeName)
        {
            return null;
        }

        object IExpressionTreeGenerator.HasAttributeFunctionOperation(string m_AttributeName)
        {
            return new[] { m_AttributeName };
        }

        #endregion
        #region Internal - collection builder

        /// <summary>
        /// An object implementing this can tell its Entry that it mutated, which makes the Entry
        /// re-run the converter on the source object.
        /// </summary>
        public interface IMonitor
        {
            event EventHandler<EventArgs> ObjectMutatedEvent;
        }

        /// <summary>
        /// Tracks one source item: the source object, its converted object (possibly null), and
        /// Index, which is -1 while the object is not in content. It holds the adapter and mutation
        /// subscriptions that drive incremental updates until Disconnect.
        /// </summary>
        private sealed class Entry
        {
            private WrappedBrowsableCollection m_Collection;
            private IBrowsable m_SourceObject;
            private IBrowsable m_Object;
            private int m_Index;
            private IPropertyAdapter[] m_Adapters;

            public Entry(WrappedBrowsableCollection collection, IBrowsable sourceObj, IBrowsable obj, int index)
            {
                m_Collection = collection;
                m_SourceObject = sourceObj;
                m_Object = obj;
                m_Index = index;

                // Only the filter and sorter attributes are watched, because other property
                // changes cannot affect membership or order.
                if (m_Collection.m_EventProperties != null)
                {
                    IPropertyContainer container = m_Object.GetPropertyContainer();
                    if (container != null)
                    {
                        foreach (string name in m_Collection.m_EventProperties)
                        {
                            IPropertyAdapter adapter = container[name];
                            if (adapter != null)
                            {
                                Tools.AddToArray(ref m_Adapters, adapter);
                                adapter.PropertyChanged += Adapter_PropertyChanged;
                            }
                        }
                    }
                }

                IMonitor monitor = m_Object as IMonitor;
                if (monitor != null)
                {
                    monitor.ObjectMutatedEvent += Object_ObjectMutatedEvent;
                }
            }

            public IBrowsable Object
            {
                get { return m_Object; }
            }

            public int Index
            {
                get { return m_Index; }
                set { m_Index = value; }
            }

            /// <summary>
            /// False after Disconnect; UpdateContent then treats the entry as invalid and removes
            /// its object from content.
            /// </summary>
            public bool IsConnected
            {
                get { return m_Collection != null; }
            }

            /// <summary>
            /// Clearing m_Collection first turns any late handler call into a no-op; every
            /// subscription made in the constructor is then undone.
            /// </summary>
            public void Disconnect()
            {
                m_Collection = null;

                if (m_Adapters != null)
                {
                    foreach (IPropertyAdapter adapter in m_Adapters)
                    {
                        adapter.PropertyChanged -= Adapter_PropertyChanged;
                    }
                    m_Adapters = null;
                }

                IMonitor monitor = m_Object as IMonitor;
                if (monitor != null)
                {
                    monitor.ObjectMutatedEvent -= Object_ObjectMutatedEvent;
                }
            }

            /// <summary>
            /// Re-evaluates membership and position after a watched property changes.
            /// </summary>
            private void Adapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
            {
                IPropertyAdapter adapter = sender as IPropertyAdapter;
                if (adapter != null && m_Collection != null)
                {
                    // UpdateContent returns the old position and stores the new one in m_Index, so
                    // here index is old and m_Index is new; a change that moves an item from 2 to
                    // 0 raises a move hint from 2 to 0.
                    int index = m_Collection.UpdateContent(this);

                    if (index != m_Index)
                    {
                        m_Collection.OnCollectionChanged(new[] { new BrowsableCollectionEventArgs(m_Object, index, m_Index) });
                    }

                    // The object change is raised even when the position stays the same, and it
                    // carries the changed property name.
                    m_Collection.OnObjectChanged(new BrowsableChangedEventArgsWithPosition(
                                                    m_Object, adapter.PropertyName, null, index, m_Index));
                }
            }

            /// <summary>
            /// When a mutation makes the converter produce a different object, the entry is
            /// replaced by replaying a removal and an insertion at its shadow position.
            /// </summary>
            private void Object_ObjectMutatedEvent(object sender, EventArgs e)
            {
                if (m_Object != null && !m_Object.IsDeleted && m_Collection.m_Shadow != null)
                {
                    int index = m_Collection.m_Shadow.IndexOf(this);

                    if (index >= 0)
                    {
                        IBrowsable newObj = m_Collection.m_Converter(m_SourceObject);
                        if (!Equals(newObj, m_Object))
                        {
                            // For shadow position 3, the first hint removes and disconnects this
                            // entry and drops its object from content. The second creates a fresh
                            // Entry at 3 from the source object with a newly converted object.
                            m_Collection.UpdateSource(new[] {
                                new BrowsableCollectionEventArgs(m_SourceObject, index, -1),
                                new BrowsableCollectionEventArgs(m_SourceObject, -1, index) });
                        }
                    }
                }
            }
        }

        #endregion
        #region Internal - collection maintainence

        /// <summary>
        /// Rebuilds shadow and content from the current source after collecting the attribute names
        /// to watch. The stored entry indices are positions before sorting; later code reads them
        /// only as an in-content flag before searching by reference.
        /// </summary>
        private void BuildCollection()
        {
            if (m_Source.Behavior != BrowsableCollectionBehavior.NoChanges)
            {
                m_EventProperties = null;

                if (m_Filter != null)
                {
                    // With this class as generator, the filter's expression tree comes back as a
                    // string array of attribute names or null.
                    m_EventProperties = m_Filter.GetExpressionTree(this) as string[];
                }
                if (m_Sorter != null)
                {
                    foreach (SortOrder order in m_Sorter.GetSortOrders())
                    {
                        // Sort attributes are added too, so a change to a sort key can trigger
                        // repositioning.
                        Tools.AddToArray(ref m_EventProperties, order.AttributeName);
                    }
                }
            }

            int count = m_Source.Count;

            // Shadow exists only for changeable sources; UpdateSource returns early without it.
            m_Shadow = m_Source.Behavior != BrowsableCollectionBehavior.NoChanges ? new PEArray<Entry>(count) : null;
            m_Content = new PEArray<IBrowsable>(count / 4);

            foreach (IBrowsable obj in m_Source)
            {
                // An item whose conversion yields null still gets an Entry with index -1, but it
                // never enters content.
                IBrowsable item = m_Converter(obj);
                int index = -1;

                if (item != null)
                {
                    if (m_Filter == null || m_Filter.MatchesFilter(item))
                    {
                        index = m_Content.Count;
                        m_Content.Add(item);
                    }
                }

                if (m_Shadow != null)
                {
                    m_Shadow.Add(new Entry(this, obj, item, index));
                }
            }

            // Content is filled in source order and sorted once at the end.
            if (m_Sorter != null)
            {
                m_Content.Sort(this);
            }
        }

        /// <summary>
        /// Disconnects every Entry and drops the shadow; content is left as is until it is rebuilt.
        /// </summary>
        private void ReleaseCollection()
        {
            if (m_Shadow != null)
            {
                foreach (Entry entry in m_Shadow)
                {
                    entry.Disconnect();
                }
                m_Shadow = null;
            }
        }

        /// <summary>
        /// Hands the update to the operation monitor's DelayImmediateEvent instead of running it
        /// inline, capturing the hints for later.
        /// </summary>
        private void Source_CollectionChangedEvent(object sender, BrowsableCollectionChangedEventArgs e)
        {
            m_Monitor.DelayImmediateEvent(() =>
            {
                UpdateSource(e.Hints);
            });
        }

        /// <summary>
        /// Replays source hints on the shadow in order, so each hint's indices refer to the shadow
        /// as the previous hints left it. A hint with both indices is a move, one with only an old
        /// index a removal, one with only a new index an insertion, and one with neither forces a
        /// full refresh.
        /// </summary>
        private void UpdateSource(IList<BrowsableCollectionEventArgs> sourceHints)
        {
            // A null shadow means a NoChanges source or a released collection, so there is nothing
            // to track.
            if (m_Shadow == null)
            {
                return;
            }

            // Full refresh

            if (sourceHints == null)
            {
                Refresh();
                return;
            }

            // Partial refresh

            List<BrowsableCollectionEventArgs> hints = new List<BrowsableCollectionEventArgs>(sourceHints.Count);

            foreach (BrowsableCollectionEventArgs hint in sourceHints)
            {
                Entry entry = null;

                if (hint.OldIndex >= 0)
                {
                    entry = m_Shadow[hint.OldIndex];
                    m_Shadow.RemoveAt(hint.OldIndex);
                }

                if (hint.NewIndex >= 0)
                {
                    if (entry == null)
                    {
                        // An inserted source object gets a new Entry with index -1, marking it as
                        // not yet in content.
                        entry = new Entry(this, hint.Object, m_Converter(hint.Object), -1);
                    }
                    m_Shadow.Insert(hint.NewIndex, entry);
                }
                else if (entry != null)
                {
                    // A removed entry is disconnected, which makes UpdateContent drop its object
                    // from content.
                    entry.Disconnect();
                }
                else
                {
                    Refresh();
                    return;
                }

                // Hints are emitted only for entries whose content position changed and whose
                // object is not null, carrying the old and new content positions.
                int oldIndex = UpdateContent(entry);

                if (oldIndex != entry.Index && entry.Object != null)
                {
                    hints.Add(new BrowsableCollectionEventArgs(entry.Object, oldIndex, entry.Index));
                }
            }

            if (hints.Count > 0)
            {
                OnCollectionChanged(hints);
            }
        }

        /// <summary>
        /// Recomputes where an entry's object belongs in content and returns its previous position,
        /// or -1 if it was absent, while storing the new position or -1 in entry.Index. An entry is
        /// valid when it is connected, has a non-null converted object and is accepted by the
        /// filter.
        /// </summary>
        private int UpdateContent(Entry entry)
        {
            bool isValid = entry.IsConnected && entry.Object != null && (m_Filter == null || m_Filter.MatchesFilter(entry.Object));

            int oldIndex = FindContentIndex(entry);
            int newIndex = oldIndex;

            if (newIndex >= 0)
            {
                // With a sorter on a Dynamic source, even a valid item is removed so it can be
                // reinserted at its sorted place; otherwise a valid item keeps its position.
                if (!isValid || (m_Sorter != null && m_Source.Behavior == BrowsableCollectionBehavior.Dynamic))
                {
                    m_Content.RemoveAt(newIndex);
                    newIndex = -1;
                }
            }

            if (newIndex < 0 && isValid)
            {
                // Without dynamic sorting, a newly valid item goes to the end; with three items
                // shown it is inserted at 3.
                newIndex = m_Content.Count;

                if (m_Sorter != null && m_Source.Behavior == BrowsableCollectionBehavior.Dynamic)
                {
                    // BinarySearch returns the bitwise complement of the insertion point when no
                    // equal item exists, so ~ turns -3 into 2.
                    newIndex = m_Content.BinarySearch(entry.Object, this);
                    if (newIndex < 0)
                    {
                        newIndex = ~newIndex;
                    }
                }

                m_Content.Insert(newIndex, entry.Object);
            }

            entry.Index = newIndex;

            return oldIndex;
        }

        /// <summary>
        /// Searches by reference, and only when Index marks the entry as present; an Index of -1
        /// returns -1 without scanning.
        /// </summary>
        private int FindContentIndex(Entry entry)
        {
            if (entry.Index >= 0)
            {
                for (int i = 0; i < m_Content.Count; i++)
                {
                    if (ReferenceEquals(m_Content[i], entry.Object))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// The handler is copied to a local so an unsubscribe between the check and the call cannot
        /// cause a null invocation.
        /// </summary>
        private void OnCollectionChanged(IList<BrowsableCollectionEventArgs> hints)
        {
            BrowsableCollectionChangedEventHandler handler = m_CollectionChanged;
            if (handler != null)
            {
                handler(this, new BrowsableCollectionChangedEventArgs(hints));
            }
        }

        private void OnObjectChanged(BrowsableChangedEventArgsWithPosition args)
        {
            BrowsableChangedEventHandler handler = m_ObjectChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Merges two attribute-name arrays, adding to array1 through Tools.AddToArray each name
        /// from array2 it lacks; if either side is null, the other is returned.
        /// </summary>
        private static string[] Combine(string[] array1, string[] array2)
        {
            if (array1 == null)
            {
                return array2;
            }
            if (array2 != null)
            {
                foreach (string item in array2)
                {
                    if (Array.IndexOf(array1, item) < 0)
                    {
                        Tools.AddToArray(ref array1, item);
                    }
                }
            }
            return array1;
        }

        /// <summary>
        /// Default converter, used when none is given.
        /// </summary>
        private static IBrowsable Identity(IBrowsable browsable)
        {
            return browsable;
        }

        #endregion
    }
}
