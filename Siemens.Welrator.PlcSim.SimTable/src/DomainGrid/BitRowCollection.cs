/*
 * Holds the bit rows linked to a core object as a grid collection that does not create rows of its
 * own. ExecuteQuery empties the list and rebuilds it from the objects linked under "Rows",
 * wrapping each one as a SimTableGridBitRow business object, so CoreObject must be set first.
 * Clear and RemoveAt go through Remove(object), which reads the row's index before removing it and
 * then raises ObjectRemovedFromCollectionEvent with that index. Insert, both CreateNewItem
 * overloads and the typed CopyTo throw NotSupportedException, and the new-item queries report
 * every attribute as unsupported and read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;


namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    public class BitRowCollection : IDomainGridObjectCollection, IBusinessLogicObject
    {
        /// <summary>
        /// Only SuspendEvents and ResumeEvents use this object; the removal event in Remove is
        /// raised directly, not through it.
        /// </summary>
        private readonly GridEvent Events = new GridEvent();
        private readonly List<IDomainGridObject> Rows = new List<IDomainGridObject>();
        
        /// <summary>
        /// The empty delegate lets the event be raised without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event DomainGridObjectCollectionEventHandler ObjectAddedToCollectionEvent = delegate { };
        public event DomainGridObjectCollectionEventHandler ObjectRemovedFromCollectionEvent = delegate { };
        public ICoreObject CoreObject { get; set; }

        public IEnumerator GetEnumerator()
        {
            return Rows.GetEnumerator();
        }
        public void CopyTo(Array array, int index)
        {
            ((ICollection)Rows).CopyTo(array, index);
        }

        public int Count
        {
            get { return Rows.Count; }
        }
        public object SyncRoot
        {
            get { return ((ICollection)Rows).SyncRoot; }
        }
        public bool IsSynchronized
        {
            get { return ((ICollection)Rows).IsSynchronized; }
        }
        /// <summary>
        /// Appends straight to the list and returns the new index without raising
        /// ObjectAddedToCollectionEvent; ExecuteQuery loads rows through this.
        /// </summary>
        public int Add(object value)
        {
            return ((IList)Rows).Add(value);
        }
        public bool Contains(object value)
        {
            return ((IList)Rows).Contains(value);
        }
        /// <summary>
        /// Removes from the front one row at a time, so each removal raises its own event with
        /// index 0; an empty list skips the loop.
        /// </summary>
        public void Clear()
        {
            while (Rows.Count > 0)
                RemoveAt(0);
        }
        public int IndexOf(object value)
        {
            return ((IList)Rows).IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The index must be read before the row leaves the list, so subscribers get its former
        /// position, e.g. removing the third of five rows reports 2.
        /// </summary>
        public void Remove(object value)
        {
            var idx = IndexOf(value);
            ((IList)Rows).Remove(value);
            ObjectRemovedFromCollectionEvent(this, new DomainGridObjectCollectionEventArgs(idx));
        }
        /// <summary>
        /// Goes through the indexer and Remove so the removal event fires; an index out of range
        /// throws from the list.
        /// </summary>
        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }
        IDomainGridObject IDomainGridObjectCollection.this[int index]
        {
            get { return Rows[index]; }
        }

        #region IDomainGridObjectCollection Implementation
        /// <summary>
        /// Clearing first raises one removal event per existing row, while the reloaded rows raise
        /// no add event; the linked collection is disposed when the loop ends.
        /// </summary>
        public void ExecuteQuery()
        {
            Clear();

            using (ICoreObjectCollection brc = CoreObject.GetLinkedObjects("Rows"))
            foreach (ICoreObject brcCO in brc.Cast<ICoreObject>())
            {
                Add(SimTableGridBitRow.GetBl(brcCO));
            }
        }

        public IDomainGridObject CreateNewItem(int index)
        {
            throw new NotSupportedException();
        }

        public IDomainGridObject CreateNewItem(int index, string attributeId, object value)
        {
            throw new NotSupportedException();
        }

        public bool IsAttributeSupported4NewItem(int index, string attributeId)
        {
            return false;
        }

        public bool IsAttributeReadOnly4NewItem(int index, string attributeId)
        {
            return true;
        }

        public Type GetAttributeType4NewItem(int index, string attributeId)
        {
            throw new NotSupportedException();
        }

        public IList GetSupportedAttributeValues4NewItem(int index, string attributeId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Linear search using the static object.Equals, so a null id matches a row whose Id is
        /// null; returns null when no row matches.
        /// </summary>
        public IDomainGridObject Lookup(object id)
        {
            return Rows.FirstOrDefault(r => Equals(r.Id, id));
        }
        public void Remove(IDomainGridObject value)
        {
            Remove((object)value);
        }
        public bool Contains(IDomainGridObject value)
        {
            return Rows.Contains(value);
        }
        public int IndexOf(IDomainGridObject value)
        {
            return Rows.IndexOf(value);
        }
        public void CopyTo(IDomainGridObject[] array, int index)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// No nested search is made; this is the same as IndexOf.
        /// </summary>
        public int FindDeep(object value)
        {
            return IndexOf(value);
        }
        public object Context { get; set; }
        public object Filter { get; set; }
        public object SortCondition { get; set; }

        /// <summary>
        /// The setter replaces a row without raising any event and throws InvalidCastException for
        /// a value that is not an IDomainGridObject.
        /// </summary>
        public object this[int index]
        {
            get { return Rows[index]; }
            set { Rows[index] = (IDomainGridObject)value; }
        }
        public bool IsReadOnly
        {
            get { return true; }
        }
        public bool IsFixedSize
        {
            get { return ((IList)Rows).IsFixedSize; }
        }
        public void SuspendEvents()
        {
            Events.Suspend();
        }

        public void ResumeEvents()
        {
            Events.Resume();
        }
        #endregion

        /// <summary>
        /// Returns the business-logic object bound to the core object under this registration name.
        /// </summary>
        public static BitRowCollection GetBl(ICoreObject co)
        {
            return co.GetBl<BitRowCollection>("PlcSim.SimTable.DomainGrid.BitRowCollection");
        }

    }
}
