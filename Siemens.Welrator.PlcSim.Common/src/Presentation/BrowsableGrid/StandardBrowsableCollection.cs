using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    /// <summary>
    /// Standard implementation of a collection of IBrowsable which can be extended or used directly.
    /// </summary>
    public class StandardBrowsableCollection : IBrowsableCollection, ICollection, IEnumerable, IDisposable, IBrowsableCollectionEvents, IGridRefresher
    {
        /// <summary>
        /// Holds standard collection of browsables.
        /// </summary>
        protected readonly List<IBrowsable> BrowsableRoots;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardBrowsableCollection"/> class.
        /// </summary>
        public StandardBrowsableCollection() : this(new IBrowsable[] { })
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardBrowsableCollection"/> class which will be filled with the 
        /// contents of the provided <paramref name="browsables"/>.
        /// </summary>
        /// <param name="browsables">Initial collection of browsables.</param>
        public StandardBrowsableCollection(IEnumerable<IBrowsable> browsables)
        {
            // Copies the sequence, so later changes to it are not seen here.
            this.BrowsableRoots = new List<IBrowsable>(browsables);
        }

        /// <summary>
        /// Sets the preload attributes. Not supported.
        /// </summary>
        public virtual void SetPreloadAttributes(string[] value)
        {
            // Preload attributes cannot be set. The getter always returns a new empty array.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the preload attributes.
        /// </summary>
        public virtual string[] GetPreloadAttributes()
        {
            return new string[] { };
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        public bool Contains(IBrowsable value)
        {
            // Contains and IndexOf use the list's equality comparison.
            return BrowsableRoots.Contains(value);
        }

        /// <summary>
        /// Returns the index of an object in the list.
        /// </summary>
        public int IndexOf(IBrowsable value)
        {
            return BrowsableRoots.IndexOf(value);
        }

        /// <summary>
        /// Forces the collection to reload the contents independent of whether this is possible with respect to locality and query model.
        /// </summary>
        public virtual void Refresh()
        {
            // Raised with arguments that carry no item ranges, unlike the per-item events below.
            // Clear raises the same kind.
            this.CollectionChangedEvent?.Invoke(this, new BrowsableCollectionChangedEventArgs());
        }

        /// <summary>
        /// Refreshes specified row.
        /// </summary>
        /// <param name="row">Child which is to be refreshed.</param>
        public virtual void Refresh(IBrowsable row)
        {
            int oldIndex = this.IndexOf(row);

            // A remove and an add at the same index in one event let the grid redraw the row
            // without moving it. A row not in the collection gives index -1 in both.
            BrowsableCollectionEventArgs removeArgs = new BrowsableCollectionEventArgs(row, oldIndex, -1);
            BrowsableCollectionEventArgs addArgs = new BrowsableCollectionEventArgs(row, -1, oldIndex);
            this.CollectionChangedEvent?.Invoke(this, new BrowsableCollectionChangedEventArgs(new[] { removeArgs, addArgs }));
        }

        /// <summary>
        /// Clones the filter.
        /// </summary>
        public virtual IBrowsingFilter CloneFilter()
        {
            return null;
        }

        /// <summary>
        /// Clones the sorter.
        /// </summary>
        public virtual IBrowsingSorter CloneSorter()
        {
            return null;
        }

        /// <summary>
        /// Applies the filter.
        /// </summary>
        public virtual bool ApplyFilter(IBrowsingFilter filter)
        {
            return false;
        }

        /// <summary>
        /// Applies the sorter.
        /// </summary>
        public virtual bool ApplySorter(IBrowsingSorter sorter)
        {
            return false;
        }

        /// <summary>
        /// Gets the element identified by the specified index.
        /// </summary>
        public IBrowsable this[int index] => BrowsableRoots[index];

        /// <summary>
        /// Gets or sets the size of the page. Paging is not supported.
        /// </summary>
        public virtual int PageSize
        {
            // Paging is unsupported for both reading and writing.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the behavior of this collection.
        /// </summary>
        public BrowsableCollectionBehavior Behavior => BrowsableCollectionBehavior.Live;

        /// <summary>
        /// Event that fires when changes to the collection occur.
        /// </summary>
        public event BrowsableCollectionChangedEventHandler CollectionChangedEvent;

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        public virtual void Add(IBrowsable obj)
        {
            this.BrowsableRoots.Add(obj);
            // Fired after the list changes, so handlers already see the new item at Count - 1.
            this.FireCollectionChanged(obj, -1, this.BrowsableRoots.Count - 1);
        }

        /// <summary>
        /// Inserts the specified object into this collection at the specified index.
        /// </summary>
        public virtual void Insert(int index, IBrowsable obj)
        {
            this.BrowsableRoots.Insert(index, obj);
            // An old index of -1 marks an addition. The new index is where the item now sits.
            this.FireCollectionChanged(obj, -1, index);
        }

        /// <summary>
        /// Removes the specified object from the collection.
        /// </summary>
        public virtual bool Remove(IBrowsable obj)
        {
            // The index is taken before removal because the item is gone afterwards. Only the
            // first occurrence is removed.
            int oldIndex = this.BrowsableRoots.IndexOf(obj) ;
            bool result = this.BrowsableRoots.Remove(obj);
            this.FireCollectionChanged(obj, oldIndex, -1);
            return result;
        }

        /// <summary>
        /// Fires the collection changed events if a collection changed.
        /// </summary>
        private void FireCollectionChanged(IBrowsable browsable, int oldIndex, int newIndex)
        {
            BrowsableCollectionEventArgs rangeArgs = new BrowsableCollectionEventArgs(browsable, oldIndex, newIndex);
            this.CollectionChangedEvent?.Invoke(this, new BrowsableCollectionChangedEventArgs(rangeArgs));
        }

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // Enumerates the live list. Adding or removing items during enumeration makes the List
            // enumerator throw.
            return this.BrowsableRoots.GetEnumerator();
        }

        /// <summary>
        /// Copies all elements of the current one-dimensional array to the specified one-dimensional array, starting at the specified target array index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            // array must be an IBrowsable[], or the cast throws.
            this.BrowsableRoots.CopyTo((IBrowsable[])array, index);
        }

        /// <summary>
        /// Gets the number of rows in this collection.
        /// </summary>
        public int Count => this.BrowsableRoots.Count;

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection. Not supported.
        /// </summary>
        public virtual object SyncRoot => throw new NotSupportedException();

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized (thread safe).
        /// </summary>
        public virtual bool IsSynchronized => false;

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            this.BrowsableRoots.Clear();
            this.CollectionChangedEvent?.Invoke(this, new BrowsableCollectionChangedEventArgs());
        }

        /// <summary>
        /// Perform custom tasks associated with root being deleted.
        /// </summary>
        public virtual void Dispose()
        {
            // Disposes contained items that implement IDisposable but leaves them in the list.
            foreach (IDisposable obj in this.BrowsableRoots.OfType<IDisposable>())
            {
                obj.Dispose();
            }
        }
    }
}
