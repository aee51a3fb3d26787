/*
 * Presents a domain object collection of organization units as a read-only catalog collection.
 * Enumeration casts each domain object to OrganizationUnit and wraps it in a new CatalogUnitEntry,
 * while the mutating members throw. Change notifications from the inner collection are re-raised
 * with empty args and this wrapper as sender. Unlike the display item variant, this class does not
 * check the inner collection for null before using it.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Siemens.Welrator.ES.Interfaces;

    using Common;

    using FunctionCharts.Editor.Interfaces;

    /// <summary>
    /// ICatalogCollection implementation for OrganizationUnit collection.
    /// </summary>
    internal class CatalogUnitCollection : ICatalogCollection
    {
        #region fields and constructor

        /// <summary>
        /// Protected so that derived collections can reach the wrapped domain collection; it is
        /// disposed together with this wrapper.
        /// </summary>
        protected readonly IDomainObjectCollection m_Collection;
        private System.EventHandler<System.EventArgs> m_CollectionChanged;

        public CatalogUnitCollection(IDomainObjectCollection collection)
        {
            m_Collection = collection;
        }

        #endregion

        #region ICatalogCollection Members

        /// <summary>
        /// Occurs when catalog collection has changed.
        /// </summary>
        public event System.EventHandler<System.EventArgs> CollectionChangedEvent
        {
            add
            {
                // The inner collection is hooked and unhooked only when the EventHelper calls
                // return true, which keeps the subscription paired with this wrapper's listeners.
                if (EventHelper.AddListener(ref m_CollectionChanged, value))
                {
                    m_Collection.CollectionChangedEvent += this.Collection_CollectionChangedEvent;
                }
            }
            remove
            {
                if (EventHelper.RemoveListener(ref m_CollectionChanged, value))
                {
                    m_Collection.CollectionChangedEvent -= this.Collection_CollectionChangedEvent;
                }
            }
        }

        public void Add(ICatalogEntry item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        public void Clear()
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        public bool Contains(ICatalogEntry item)
        {
            // Delegates to the domain collection. The as-cast passes null for an entry that does
            // not implement IDomainObject.
            return m_Collection.Contains(item as IDomainObject);
        }

        public void CopyTo(ICatalogEntry[] array, int arrayIndex)
        {
            // Writes sequentially from arrayIndex with no bounds check, so an array that is too
            // short throws during the loop.
            foreach (var entry in this)
            {
                array[arrayIndex++] = entry;
            }
        }

        public int Count
        {
            get
            {
                return m_Collection.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public bool Remove(ICatalogEntry item)
        {
            throw Tools.NewCollectionReadOnlyException();
        }

        public System.Collections.Generic.IEnumerator<ICatalogEntry> GetEnumerator()
        {
            // Every element is cast to OrganizationUnit, and the explicit cast throws
            // InvalidCastException for any other type. New entries are created on each
            // enumeration.
            foreach (IDomainObject item in m_Collection)
            {
                yield return new CatalogUnitEntry((OrganizationUnit)item);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<ICatalogEntry>)this).GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Disposes the inner domain collection, which this wrapper therefore owns.
            m_Collection.Dispose();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Handle change events of the collection.
        /// </summary>
        private void Collection_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // The delegate is copied into a local before the test, so an unsubscribe between the
            // check and the call cannot leave a null delegate. The domain-specific args are
            // replaced by empty ones.
            var handler = m_CollectionChanged;
            if (handler != null) handler(this, System.EventArgs.Empty);
        }

        #endregion
    }
}
