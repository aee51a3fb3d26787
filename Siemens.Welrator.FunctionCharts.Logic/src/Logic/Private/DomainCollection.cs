/*
 * Provides a read-only list of domain objects taken from a source that subclasses supply,
 * optionally filtered by a DomainCollectionFilter and ordered by a DomainCollectionSorter.
 * Snapshot collections either read straight through to the source or build a private array lazily
 * on first access; Dynamic collections, and kinds numerically between Snapshot and Dynamic, build
 * the array in Initialize. Only Dynamic collections attach the filter and sorter, report objects
 * to them through Include and Exclude, and, after OnCollectionChanged, rebuild on a later
 * scheduled event, diff the result into the existing arrays and raise CollectionChangedEvent with
 * per-item hints. Initialize must run after construction and before any access; Dispose sets the
 * kind to -1 so later reads throw ObjectDisposedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Implementation of dynamic collection of domain objects.
    /// </summary>
    [System.Diagnostics.DebuggerTypeProxy(typeof(DomainObjectCollectionDebugView))]
    internal abstract class DomainCollection : IDomainObjectCollection
    {
        private DomainCollectionKind m_Kind;
        private DomainCollectionFilter m_Filter;
        private DomainCollectionSorter m_Sorter;
        /// <summary>
        /// Built contents in filter-matched, sorted order; while null, reads go to GetSource,
        /// GetSourceIndex and GetSourceCount instead.
        /// </summary>
        private PEArray<IDomainObject> m_Objects;
        /// <summary>
        /// Set only for Dynamic collections with a filter: source objects the filter rejected, kept
        /// so they also get filter Include/Exclude calls and can be diffed on update.
        /// </summary>
        private PEArray<IDomainObject> m_OutObjects;
        /// <summary>
        /// Lazily built map from object to its position in m_Objects; set to null whenever
        /// m_Objects is rebuilt or edited so it is recomputed on the next IndexOf.
        /// </summary>
        private PEDictionary<IDomainObject, int> m_Index;

        /// <summary>
        /// Used only by Snapshot collections: true when the source cannot be read through directly,
        /// so the first indexed read, Count or IndexOf builds m_Objects.
        /// </summary>
        private bool m_NeedsObjects;

        /// <summary>
        /// OR-ed across OnCollectionChanged calls and cleared by the next ExecuteUpdate; when set,
        /// listeners receive null hints instead of per-item changes.
        /// </summary>
        private bool m_FullUpdate;

        private TrackedEvent<DomainObjectCollectionChangedEventArgs> m_CollectionChanged;

        public abstract DomainObject Anchor { get; }
        
        protected DomainCollection(DomainCollectionKind kind)
        {
            m_Kind = kind;
        }

        public DomainCollectionKind Kind
        {
            get { return m_Kind; }
        }

        /// <summary>
        /// Filter and sorter are set before the parameterless Initialize so Build and
        /// m_NeedsObjects take them into account; a null argument leaves the current one in place.
        /// </summary>
        public void Initialize(DomainCollectionFilter filter, DomainCollectionSorter sorter)
        {
            if (filter != null)
            {
                SetFilter(filter);
            }
            if (sorter != null)
            {
                SetSorter(sorter);
            }
            Initialize();
        }

        public virtual void Initialize()
        {
            switch (Kind)
            {
                case DomainCollectionKind.Snapshot:
                    // Example: a Snapshot with no filter, no sorter and an indexed source gets
                    // false, so it never copies and answers every read from the source.
                    m_NeedsObjects = m_Filter != null || m_Sorter != null || !IndexedSource;
                    break;

                case DomainCollectionKind.Dynamic:
                    Build();
                    break;

                default:
                    // These intermediate kinds build eagerly but, not being Dynamic, never attach
                    // the filter or sorter, never raise the event and ignore scheduled updates.
                    if (Kind > DomainCollectionKind.Snapshot && Kind < DomainCollectionKind.Dynamic)
                    {
                        Build();
                        break;
                    }
                    throw new ArgumentException("Invalid DomainCollectionKind");
            }
        }

        public virtual void Dispose()
        {
            if (Kind == DomainCollectionKind.Dynamic)
            {
                m_CollectionChanged.RemoveAllListeners();
                // Mirrors the Include calls made in Build: every held object is excluded from the
                // filter, which also sees the rejected ones, and from the sorter, before both are
                // detached below.
                FilterSorterUpdate(m_Filter != null ? m_Filter.Exclude : (Action<IDomainObject>)null,
                    m_Sorter != null ? m_Sorter.Exclude : (Action<IDomainObject>)null);
            }
            SetSorter(null);
            SetFilter(null);
            m_Objects = null;
            m_OutObjects = null;
            m_Index = null;
            // -1 is the disposed marker tested by CheckState and ToString.
            m_Kind = (DomainCollectionKind)(-1);
        }

        /// <summary>
        /// Implements "universal collection" - a collection of all objects from
        /// the snapshot. Only relevant if the snapshot contains them.
        /// </summary>
        protected virtual IDomainObject GetSource(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Implements "universal collection" - a collection of all objects from
        /// the snapshot. Only relevant if the snapshot contains them.
        /// </summary>
        protected virtual int GetSourceIndex(IDomainObject obj)
        {
            throw new NotSupportedException();
        }

        protected abstract bool IndexedSource { get; }

        protected abstract IEnumerator<IDomainObject> GetSourceEnumerator(DomainCollectionFilter filter);

        protected abstract int GetSourceCount();

        public override string ToString()
        {
            string count = "?";
            // ToString never throws: a disposed collection, or a Count that throws one of these
            // two exceptions, shows "?".
            if ((int)m_Kind != -1)
            {
                try
                {
                    count = Count.ToString();
                }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            }
            return string.Format("{0}(Count={1})", GetType().Name, count);
        }

        /// <summary>
        /// Each call schedules ExecuteDelayedUpdate on the anchor's monitor; a true fullUpdate
        /// survives later false calls until ExecuteUpdate clears it.
        /// </summary>
        public void OnCollectionChanged(bool fullUpdate = false)
        {
            m_FullUpdate |= fullUpdate;
            Anchor.Monitor.ScheduleEvent(ExecuteDelayedUpdate, null);
        }

        #region IDomainCollection

        public event EventHandler<DomainObjectCollectionChangedEventArgs> CollectionChangedEvent
        {
            add
            {
                // Non-dynamic collections never raise the event, so their listeners are dropped
                // here; removal below runs for any kind.
                if (Kind == DomainCollectionKind.Dynamic)
                {
                    m_CollectionChanged.AddListener(value);
                }
            }
            remove
            {
                m_CollectionChanged.RemoveListener(value);
            }
        }

        #endregion

        #region IList<IDomainObject>

        /// <summary>
        /// Without a built array this defers to GetSourceIndex, which throws NotSupportedException
        /// unless overridden. If an object occurs twice the later position overwrites the earlier
        /// one, e.g. [a, b, a] gives IndexOf(a) = 2.
        /// </summary>
        public int IndexOf(IDomainObject item)
        {
            CheckState();
            CheckObjects();
            if (m_Objects == null)
            {
                return GetSourceIndex(item);
            }
            int index;
            if (m_Index == null)
            {
                m_Index = new PEDictionary<IDomainObject, int>(m_Objects.Count);
                int i = 0;
                foreach (IDomainObject x in m_Objects)
                {
                    m_Index[x] = i++;
                }
            }
            return m_Index.TryGetValue(item, out index) ? index : -1;
        }

        public void Insert(int index, IDomainObject item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        public void RemoveAt(int index)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        public IDomainObject this[int index]
        {
            get
            {
                CheckState();
                CheckObjects();
                return m_Objects == null ? GetSource(index) : m_Objects[index];
            }
            set
            {
                throw Tools.NewCollectionReadOnlyException();
            }
        }

        #endregion

        #region ICollection<IDomainObject>

        public void Add(IDomainObject item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        public void Clear()
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        public bool Contains(IDomainObject item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(IDomainObject[] array, int arrayIndex)
        {
            // Goes through the enumerator, so only filtered, sorted content is copied; bounds are
            // checked only by the array itself.
            foreach (IDomainObject obj in this)
            {
                array[arrayIndex++] = obj;
            }
        }

        public int Count
        {
            get
            {
                CheckState();
                CheckObjects();
                return m_Objects == null ? GetSourceCount() : m_Objects.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(IDomainObject item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        #endregion

        #region IEnumerable<IDomainObject>, IEnumerable

        public IEnumerator<IDomainObject> GetEnumerator()
        {
            CheckState();
            if (m_Objects != null)
            {
                return GetContentEnumerator();
            }
            // The source enumerator can apply a filter but not an order, so a sorter forces a
            // Build; afterwards m_Objects is set and later calls take the first branch.
            if (m_Sorter != null)
            {
                Build();
                return GetContentEnumerator();
            }
            return GetSourceEnumerator(m_Filter);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Fails fast when m_Objects is replaced by another array, as Build does, during
        /// enumeration; ExecuteUpdate edits the same array in place, so that case is not reported
        /// here.
        /// </summary>
        private IEnumerator<IDomainObject> GetContentEnumerator()
        {
            PEArray<IDomainObject> origObjects = m_Objects;
            foreach (IDomainObject obj in m_Objects)
            {
                yield return obj;
                if (m_Objects != origObjects)
                {
                    throw new InvalidOperationException("The collection was modified during enumeration");
                }
            }
        }

        #endregion

        private void CheckState()
        {
            if ((int)m_Kind == -1)
            {
                throw new ObjectDisposedException("IDomainObjectCollection");
            }
        }

        private void CheckObjects()
        {
            // Only unbuilt Snapshots with m_NeedsObjects build here; other kinds were built in
            // Initialize.
            if (m_Objects == null && m_NeedsObjects)
            {
                Build();
            }
        }

        private void Build()
        {
            GetObjects(out m_Objects, out m_OutObjects);
            // Positions may have changed, so the reverse index is discarded.
            m_Index = null;
            if (Kind == DomainCollectionKind.Dynamic)
            {
                // Dynamic only: the filter is told about matched and rejected objects, the sorter
                // only about matched ones.
                FilterSorterUpdate(m_Filter != null ? m_Filter.Include : (Action<IDomainObject>)null,
                    m_Sorter != null ? m_Sorter.Include : (Action<IDomainObject>)null);
            }
        }

        private void GetObjects(out PEArray<IDomainObject> objects, out PEArray<IDomainObject> outObjects)
        {
            // Unfiltered, every source object is kept, so the source count sizes the array
            // exactly; with a filter the final size is unknown.
            objects = new PEArray<IDomainObject>(m_Filter == null ? GetSourceCount() : 0);
            outObjects = (Kind == DomainCollectionKind.Dynamic && m_Filter != null) ? new PEArray<IDomainObject>() : null;
            // The source gets no filter so that rejected objects can still be collected into
            // outObjects.
            using (IEnumerator<IDomainObject> e = GetSourceEnumerator(null))
            {
                while (e.MoveNext())
                {
                    IDomainObject current = e.Current;
                    if (m_Filter == null || m_Filter.IsMatch(current))
                    {
                        objects.Add(current);
                    }
                    else
                    {
                        outObjects?.Add(current);
                    }
                }
            }
            if (m_Sorter != null)
            {
                // The sorter is the comparer; sorting happens once after all matches are gathered.
                objects.Sort(m_Sorter);
            }
        }

        #region Filter and sorter

        /// <summary>
        /// The old filter is detached before replacement; Dispose calls this with null to detach
        /// only. Attach runs only for Dynamic collections.
        /// </summary>
        private void SetFilter(DomainCollectionFilter filter)
        {
            if (m_Filter != null)
            {
                m_Filter.Detach();
            }
            m_Filter = filter;
            if (m_Filter != null && Kind == DomainCollectionKind.Dynamic)
            {
                m_Filter.Attach(this);
            }
        }

        private void SetSorter(DomainCollectionSorter sorter)
        {
            if (m_Sorter != null)
            {
                m_Sorter.Detach();
            }
            m_Sorter = sorter;
            if (m_Sorter != null && Kind == DomainCollectionKind.Dynamic)
            {
                m_Sorter.Attach(this);
            }
        }

        /// <summary>
        /// Both arrays may be null, e.g. before a Snapshot has built, in which case nothing is
        /// called.
        /// </summary>
        private void FilterSorterUpdate(Action<IDomainObject> filterAction, Action<IDomainObject> sorterAction)
        {
            if (filterAction != null)
            {
                m_Objects?.ForEach(filterAction);
                m_OutObjects?.ForEach(filterAction);
            }
            if (sorterAction != null)
            {
                m_Objects?.ForEach(sorterAction);
            }
        }

        #endregion

        #region Update handling

        /// <summary>
        /// Re-schedules rather than updating, so the rebuild runs one monitor event after the
        /// change notification.
        /// </summary>
        private void ExecuteDelayedUpdate(object data)
        {
            Anchor.Monitor.ScheduleEvent(ExecuteUpdate, null);
        }

        /// <summary>
        /// Builds fresh arrays, then edits the existing ones in place to match, so m_Objects keeps
        /// its identity while hints record each removal and insertion.
        /// </summary>
        private void ExecuteUpdate(object data)
        {
            if (Kind == DomainCollectionKind.Dynamic)
            {
                List<DomainObjectCollectionEventArgs> hints = new List<DomainObjectCollectionEventArgs>();
                GetObjects(out PEArray<IDomainObject> newObjects, out PEArray<IDomainObject> newOutObjects);
                ApplyChanges(m_Objects, newObjects, m_Filter, m_Sorter, hints);
                if (m_OutObjects != null)
                {
                    // Rejected objects are diffed only to keep filter Include and Exclude
                    // balanced; they are unsorted and produce no hints.
                    ApplyChanges(m_OutObjects, newOutObjects, m_Filter, null, null);
                }
                if (m_FullUpdate)
                {
                    // full update means we are unable to provide hints
                    m_FullUpdate = false;
                    hints = null;
                }
                // Listeners are called for a full update (null hints) or when at least one change
                // was found; an unchanged diff raises nothing.
                if (hints == null ||
                    hints.Count > 0)
                {
                    m_Index = null;
                    m_CollectionChanged.GetListeners()?.Invoke(this, new DomainObjectCollectionChangedEventArgs(hints));
                }
            }
        }

        /// <summary>
        /// For each difference the object at OldIndex gets Exclude before removal and the new item
        /// gets Include after insertion at NewIndex. The hint carries the index used in that step,
        /// so listeners replaying hints in order reach the same sequence.
        /// </summary>
        private static void ApplyChanges(PEArray<IDomainObject> objects, PEArray<IDomainObject> newVersion,
            DomainCollectionFilter filter, DomainCollectionSorter sorter,
            List<DomainObjectCollectionEventArgs> hints)
        {
            foreach (var diff in CollectionTools.CalculateDifferences(objects, newVersion))
            {
                if (diff.OldIndex >= 0)
                {
                    IDomainObject obj = objects[diff.OldIndex];
                    filter?.Exclude(obj);
                    sorter?.Exclude(obj); 
                    objects.RemoveAt(diff.OldIndex);
                    hints?.Add(new DomainObjectCollectionEventArgs(obj, DomainObjectCollectionEventReason.Remove, diff.OldIndex));
                }
                if (diff.NewIndex >= 0)
                {
                    IDomainObject obj = diff.Item;
                    objects.Insert(diff.NewIndex, diff.Item);
                    filter?.Include(obj);
                    sorter?.Include(obj);
                    hints?.Add(new DomainObjectCollectionEventArgs(obj, DomainObjectCollectionEventReason.Add, diff.NewIndex));
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Implementation of domain object filter.
    /// </summary>
    internal abstract class DomainCollectionFilter
    {
        protected DomainCollectionFilter()
        {
        }

        /// <summary>
        /// Tests the object against the filter.
        /// </summary>
        /// <param name="obj">object that needs to be tested</param>
        /// <returns>true if the object matches, false otherwise</returns>
        public abstract bool IsMatch(IDomainObject obj);

        /// <summary>
        /// DomainCollection calls this only for Dynamic collections, passing itself, and calls
        /// Detach when the filter is replaced or the collection is disposed.
        /// </summary>
        public virtual void Attach(DomainCollection collection)
        {
        }

        public virtual void Detach()
        {
        }

        /// <summary>
        /// Called for each object entering a Dynamic collection's matched or rejected array;
        /// Exclude below is called when it leaves or on dispose. The base versions do nothing.
        /// </summary>
        public virtual void Include(IDomainObject obj)
        {
        }

        public virtual void Exclude(IDomainObject obj)
        {
        }
    }

    /// <summary>
    /// Implementation of domain object collection sorter.
    /// </summary>
    internal abstract class DomainCollectionSorter : IComparer<IDomainObject>
    {
        protected DomainCollectionSorter()
        {
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether
        /// one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">first object to compare</param>
        /// <param name="y">second object to compare</param>
        /// <returns>less than zero if first object instance precedes the second one,
        /// zero if instances are equal, greater than zero otherwise</returns>
        public abstract int Compare(IDomainObject x, IDomainObject y);

        /// <summary>
        /// Called only for Dynamic collections, with Detach on replacement or dispose; the same
        /// collection uses this object as the comparer for sorting.
        /// </summary>
        public virtual void Attach(DomainCollection collection)
        {
        }

        public virtual void Detach()
        {
        }

        /// <summary>
        /// Unlike the filter, the sorter is told only about objects that passed the filter, since
        /// only those are sorted.
        /// </summary>
        public virtual void Include(IDomainObject obj)
        {
        }

        public virtual void Exclude(IDomainObject obj)
        {
        }
    }
}
