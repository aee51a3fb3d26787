/*
 * Mirrors a domain object collection as a list of browsables for a grid, keeping each list index
 * equal to the object's position in the source. The constructor subscribes to the source's change
 * event and builds one entry per object through CreateBrowsable, which wraps task-type objects in
 * a RuntimeGroupBrowsable and yields null for anything else, so nulls act as placeholders.
 * OnDomainCollectionChanged turns each source change into insert and remove events, updates the
 * list in the same order, and raises CollectionChangedEvent once with the whole batch. Dispose
 * detaches from the source and disposes it, so this collection owns the source it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing
{
    /// <summary>
    /// We are providing a browsable collection on top of the active resource associated with this DCC Chart so that
    /// this collection is provided to the generic grid
    /// 
    /// Inspired by <see cref="Siemens.MC.Drives.Dcc.DccLogic.ValueSpecification.ValueSpecificationBrowsableCollection"/>
    /// </summary>
    internal sealed class SequenceDynamicBrowsableCollection : IBrowsableCollection, IBrowsableCollectionEvents
    {
        #region Defensive Checks

        /// <summary>
        /// Source of the browsables; when it is null the collection stays empty and never changes.
        /// </summary>
        private readonly IDomainObjectCollection m_DomainObjectCollection;
        /// <summary>
        /// Handed to every RuntimeGroupBrowsable this collection creates.
        /// </summary>
        private readonly BrowsableGridEnvironment m_Environment;

        #endregion

        /// <summary>
        /// Holds one entry per domain object, null where CreateBrowsable produced none, so
        /// positions reported by the source can index it directly.
        /// </summary>
        private readonly IList<IBrowsable> m_BrowsableList = new List<IBrowsable>();
        /// <summary>
        /// Set by Dispose; checked before handling events or creating browsables so nothing is
        /// added after teardown.
        /// </summary>
        private bool m_WasDisposed;

        #region Cstor

        public SequenceDynamicBrowsableCollection(BrowsableGridEnvironment environment,
            IDomainObjectCollection domainObjectCollection)
        {
            m_Environment = environment;
            m_DomainObjectCollection = domainObjectCollection;

            if (m_DomainObjectCollection != null)
            {
                m_DomainObjectCollection.CollectionChangedEvent += OnDomainCollectionChanged;
            }

            if (domainObjectCollection != null)
            {
                // Every object is added, task or not, so that entry i stays aligned with domain
                // object i.
                foreach (var domainObject in domainObjectCollection)
                {
                    m_BrowsableList.Add(CreateBrowsable(domainObject));
                }
            }
        }

        #endregion

        public BrowsableCollectionBehavior Behavior =>
            // PERF: TreeAndFlatListDeferred enables the hierarchy and the automatic expansion of the hierarchy.
            // But this has to be done by us....
            BrowsableCollectionBehavior.TreeAndFlatListDeferred;

        /// <summary>
        /// Reports a page size of zero; assigned values are discarded.
        /// </summary>
        public int PageSize
        {
            get { return 0; }
            set { DummyFunctionForSQ.EmptyReadOnlySetter(value); }
        }

        public IBrowsable this[int index]
        {
            get { return m_BrowsableList?[index]; }
        }

        #region Uninterresting

        // PERMANENT: GENERIC SINGLE BACKEND: "has no implementation"
        public bool ApplyFilter(IBrowsingFilter filter)
        {
            return false;
        }

        // PERMANENT: GENERIC SINGLE BACKEND: "has no implementation"
        public bool ApplySorter(IBrowsingSorter sorter)
        {
            return false;
        }

        // PERMANENT: GENERIC SINGLE BACKEND: "unused"
        public IBrowsingFilter CloneFilter()
        {
            return null;
        }

        // PERMANENT: GENERIC SINGLE BACKEND: "unused"
        public IBrowsingSorter CloneSorter()
        {
            return null;
        }

        public bool Contains(IBrowsable value)
        {
            return m_BrowsableList != null && m_BrowsableList.Contains(value);
        }

        public int IndexOf(IBrowsable value)
        {
            return m_BrowsableList?.IndexOf(value) ?? -1;
        }

        public void Refresh()
        {
        }

        public string[] GetPreloadAttributes()
        {
            // PERMANENT: GENERIC SINGLE BACKEND: "empty list"
            return new string[] { };
        }

        public void SetPreloadAttributes(string[] value)
        {
        }

        #endregion

        /// <summary>
        /// Writes all entries, nulls included, into array starting at index; array must have room
        /// for Count items from index on, or SetValue throws.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            if (m_BrowsableList != null)
            {
                Argument.VerifyNotNull(array, "array");

                foreach (var browsable in m_BrowsableList)
                {
                    array.SetValue(browsable, index++);
                }
            }
        }

        public int Count
        {
            get { return m_BrowsableList?.Count ?? 0; }
        }

        public bool IsSynchronized
        {
            // PERMANENT: GENERIC SINGLE BACKEND: "has no implementation"
            get { return false; }
        }

        public object SyncRoot
        {
            // The collection itself serves as its lock object.
            get { return this; }
        }

        /// <summary>
        /// Yields entries lazily in list order; if the list changes during enumeration, the List
        /// enumerator throws on its next step.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (m_BrowsableList != null)
            {
                foreach (var browsable in m_BrowsableList)
                {
                    yield return browsable;
                }
            }
        }

        /// <summary>
        /// Clears outside subscribers first so none is called after disposal, then unhooks from the
        /// source and disposes it; a second call does nothing but set the flag again.
        /// </summary>
        public void Dispose()
        {
            if (!m_WasDisposed)
            {
                CollectionChangedEvent = null;
                if (m_DomainObjectCollection != null)
                {
                    m_DomainObjectCollection.CollectionChangedEvent -= OnDomainCollectionChanged;
                    m_DomainObjectCollection.Dispose();
                }
            }

            m_WasDisposed = true;
        }

        public event BrowsableCollectionChangedEventHandler CollectionChangedEvent;

        public object GetService(Type serviceType)
        {
            // PERMANENT: GENERIC SINGLE BACKEND: "has no implementation"
            return null;
        }

        #region Private Methods

        // PERMANENT: DOMAIN-SPECIFIC
        private void OnDomainCollectionChanged(object sender, DomainObjectCollectionChangedEventArgs eventArgs)
        {
            if (m_WasDisposed)
            {
                return;
            }

            var domainObjectCollection = sender as IDomainObjectCollection;
            if (domainObjectCollection == null)
            {
                return;
            }

            // Events from any other collection are ignored, since their positions would not match
            // this list.
            if (domainObjectCollection != m_DomainObjectCollection)
            {
                return;
            }

            // Events are gathered here and raised together at the end, so listeners get one
            // notification per source change.
            IList<BrowsableCollectionEventArgs> browsableCollectionEvents =
                new List<BrowsableCollectionEventArgs>();

            // Hints are applied in the order given, so a later hint's Position refers to the list
            // as already changed by earlier hints.
            if (eventArgs.HasHints)
            {
                foreach (DomainObjectCollectionEventArgs domainCollectionEvent in eventArgs.Hints)
                {
                    var domainObject = domainCollectionEvent.Object;
                    // Looks up an existing entry for the object; a hit turns the insert into a
                    // move.
                    IBrowsable browsable = GetDomainObjectBrowsable(domainObject);

                    if (domainCollectionEvent.Reason == DomainObjectCollectionEventReason.Inserted)
                    {
                        // Move case: the entry is reported removed at its current index, taken out
                        // and reinserted below. Example: list [A, B, C] with B inserted at 0 gives
                        // events (B, 1, -1) and (B, -1, 0) and list [B, A, C].
                        if (browsable != null)
                        {
                            browsableCollectionEvents.Add(new BrowsableCollectionEventArgs(browsable,
                                m_BrowsableList.IndexOf(browsable),
                                -1));

                            m_BrowsableList.Remove(browsable);
                        }
                        else
                        {
                            // New object: wrapped if it is a task, otherwise null is inserted as a
                            // placeholder.
                            browsable = CreateBrowsable(domainObject);
                        }

                        // Position must lie between 0 and Count, or Insert throws.
                        m_BrowsableList.Insert(domainCollectionEvent.Position, browsable);
                        browsableCollectionEvents.Add(new BrowsableCollectionEventArgs(browsable,
                            -1,
                            domainCollectionEvent.Position));
                    }
                    else if (domainCollectionEvent.Reason == DomainObjectCollectionEventReason.Removed)
                    {
                        // When no browsable matches the object, its null placeholder is reported
                        // and removed alike. The entry is removed by Position, not by identity, so
                        // Position must equal its list index.
                        // The event is built before RemoveAt so that it still holds the entry
                        // and its old index.
                        browsableCollectionEvents.Add(new BrowsableCollectionEventArgs(this[domainCollectionEvent.Position],
                            domainCollectionEvent.Position,
                            -1));
                        m_BrowsableList.RemoveAt(domainCollectionEvent.Position);
                    }
                }
            }
            else if (domainObjectCollection.Count == 0)
            {
                // No hints and an empty source: every entry is reported removed at its old index
                // before the list is cleared; three entries give events with indices 0, 1 and 2.
                var index = 0;
                foreach (var removedBrowsable in m_BrowsableList)
                {
                    browsableCollectionEvents.Add(new BrowsableCollectionEventArgs(removedBrowsable,
                        index++,
                        -1));
                }
                m_BrowsableList.Clear();
            }
            else if (m_BrowsableList.Count == 0)
            {
                // No hints, a non-empty source and an empty list: the list is built from scratch.
                // Null objects are skipped and do not advance the index, while non-task objects
                // still add a null entry and an event. With no hints and neither side empty,
                // nothing changes and nothing is raised.
                var index = 0;
                foreach (var domainObject in domainObjectCollection)
                {
                    if (domainObject != null)
                    {
                        var browsable = CreateBrowsable(domainObject);
                        m_BrowsableList.Add(browsable);
                        browsableCollectionEvents.Add(new BrowsableCollectionEventArgs(browsable,
                            -1,
                            index++));
                    }
                }
            }

            // No notification is raised when the change produced no events.
            if (browsableCollectionEvents.Count > 0)
            {
                OnCollectionChanged(new BrowsableCollectionChangedEventArgs(browsableCollectionEvents));
            }
        }

        private void OnCollectionChanged(BrowsableCollectionChangedEventArgs eventArgs)
        {
            // Invoked synchronously, so handlers run on the thread that delivered the source
            // change.
            CollectionChangedEvent?.Invoke(this, eventArgs);
        }

        // PERMANENT: DOMAIN-SPECIFIC
        private IBrowsable CreateBrowsable(IDomainObject domainObject)
        {
            // After disposal returns null, so any caller adds a null placeholder.
            if (m_WasDisposed)
            {
                return null;
            }

            if ((DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.Task.Type)))
            {
                return new RuntimeGroupBrowsable(m_Environment, domainObject);
            }

            return null;
        }

        // PERMANENT: GENERIC SINGLE BACKEND: "This method could also be done with a linq expression on the browsable"
        private DomainObjectBrowsable GetDomainObjectBrowsable(IDomainObject domainObject)
        {
            if (m_WasDisposed)
            {
                return null;
            }

            // Linear search: only DomainObjectBrowsable entries are compared, by Equals on the
            // domain object they expose, and the first match wins.
            foreach (var browsable in m_BrowsableList)
            {
                var domainObjectBrowsable = browsable as DomainObjectBrowsable;
                var browsableDomainObject = domainObjectBrowsable?.GetService<IDomainObject>();

                if (Equals(domainObject, browsableDomainObject))
                {
                    return domainObjectBrowsable;
                }
            }

            return null;
        }

        #endregion
    }
}
