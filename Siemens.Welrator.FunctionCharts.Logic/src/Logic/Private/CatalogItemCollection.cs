/*
 * Exposes a display item collection as a read-only catalog collection. Enumeration wraps each
 * display item in a new CatalogItemEntry that shares the same TargetMeta, and the Add, Clear and
 * Remove members throw. Change notifications from the inner collection are re-raised with this
 * wrapper as sender. A null inner collection is tolerated: it acts as an empty collection that
 * raises no events.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using FunctionCharts.Editor.Interfaces;

    using Interfaces;

    using Common;


    /// <summary>
    /// ICatalogCollection implementation for IDisplayItemCollection.
    /// </summary>
    internal sealed class CatalogItemCollection : ICatalogCollection
    {
        #region fields and constructor

        /// <summary>
        /// May be null. Count, GetEnumerator, Dispose and the event accessors check it, and
        /// Contains and CopyTo go through the enumerator, so in that case they see an empty
        /// sequence.
        /// </summary>
        private readonly IDisplayItemCollection m_Collection;
        private readonly TargetMeta m_TargetMeta;
        /// <summary>
        /// Listeners registered by consumers of this wrapper; they are invoked from
        /// Collection_CollectionChangedEvent.
        /// </summary>
        private System.EventHandler<System.EventArgs> m_CollectionChanged;

        public CatalogItemCollection(IDisplayItemCollection collection, TargetMeta targetMeta)
        {
            m_Collection = collection;
            m_TargetMeta = targetMeta;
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
                // The inner collection is hooked only when EventHelper.AddListener returns true,
                // and it is unhooked only when RemoveListener returns true. The two accessors must
                // stay symmetric so that the inner subscription stays paired with this wrapper's
                // listeners.
                if (m_Collection != null && EventHelper.AddListener(ref m_CollectionChanged, value))
                {
                    m_Collection.CollectionChangedEvent += this.Collection_CollectionChangedEvent;
                }
            }
            remove
            {
                if (m_Collection != null && EventHelper.RemoveListener(ref m_CollectionChanged, value))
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

        /// <summary>
        /// Matches on Id and TargetName rather than on the reference, because every enumeration
        /// creates fresh entry objects. An entry taken from an earlier pass therefore still
        /// matches. The scan is linear in Count.
        /// </summary>
        public bool Contains(ICatalogEntry item)
        {
            foreach (var entry in this)
            {
                if (entry.Id == item.Id && entry.TargetName == item.TargetName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes entries in enumeration order from arrayIndex with no bounds check. With Count 3
        /// and arrayIndex 2, slots 2, 3 and 4 are filled, and a shorter array makes the indexer
        /// throw partway through the loop.
        /// </summary>
        public void CopyTo(ICatalogEntry[] array, int arrayIndex)
        {
            foreach (var entry in this)
            {
                array[arrayIndex++] = entry;
            }
        }

        public int Count
        {
            get
            {
                if (m_Collection == null)
                {
                    return 0;
                }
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

        /// <summary>
        /// This is a lazy iterator, so entries are built as they are consumed. Each pass yields new
        /// CatalogItemEntry objects, all sharing m_TargetMeta.
        /// </summary>
        public System.Collections.Generic.IEnumerator<ICatalogEntry> GetEnumerator()
        {
            if (m_Collection != null)
            {
                foreach (var item in m_Collection)
                {
                    yield return new CatalogItemEntry(item, m_TargetMeta);
                }
            }
        }

        /// <summary>
        /// Delegates to the generic enumerator so that both enumeration paths yield the same
        /// wrappers.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<ICatalogEntry>)this).GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the wrapped collection, so this wrapper owns it. The cast requires the inner
        /// collection to implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            if (m_Collection != null)
            {
                ((IDisposable)m_Collection).Dispose();
            }
        }

        #endregion

        #region private methods


        /// <summary>
        /// Handle change events of the collection.
        /// </summary>
        private void Collection_CollectionChangedEvent(object sender, System.EventArgs e)
        {
            // Forwards the original event args but substitutes this wrapper as the sender.
            if (m_CollectionChanged != null)
            {
                m_CollectionChanged(this, e);
            }
        }

        #endregion
    }
}
