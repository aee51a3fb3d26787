/*
 * Holds the rows of a simulation table as a grid collection, loaded from the core object's "Rows"
 * links, with an empty placeholder row (a SimTableGridRowProxy made from null) kept at the end for
 * new input. Insertions go through Insert, which turns null into a proxy, uses GetIndex to put a
 * real row in front of a trailing empty row, subscribes to the row's deletion event and raises
 * ObjectAddedToCollectionEvent unless a batch or bulk operation is running. Removals go through
 * Remove(IDomainGridObject), which unsubscribes and raises ObjectRemovedFromCollectionEvent with
 * the former index; a row that deletes itself reaches it through OnRowDeleted. New rows come from
 * a "Common.Create" command on the table's core object, and autofill brackets its work with
 * BeginBatchRowCreation and EndBatchRowCreation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    public class SimTableGrid : IDomainGridObjectCollection, IBusinessLogicObject, IServiceProvider
    {
        private readonly GridEvent Events = new GridEvent();
        private readonly List<IDomainGridObject> Rows = new List<IDomainGridObject>();
        private ICoreObject _CoreObject;
        private IBulkService BulkService;
        /// <summary>
        /// Set between BeginBatchRowCreation and EndBatchRowCreation so rows inserted in that span
        /// raise no add event.
        /// </summary>
        private bool ShouldSkipObjectAddedEvent;
        public bool IsImportingData { get; set; }

        public ICoreObject CoreObject
        {
            get { return _CoreObject; }
            // Setting the core object also resolves the bulk service that Insert reads, so
            // CoreObject must be set before any row is inserted.
            set {
                _CoreObject = value;
                BulkService = Ioc.Resolve<IBulkService>();
            }
        }
        /// <summary>
        /// Removes existing rows one by one, each raising a removal event, then loads every linked
        /// row and ends with Add(null), which Insert turns into the placeholder. Example: three
        /// linked rows give Count 4 with the proxy at index 3.
        /// </summary>
        public void ExecuteQuery()
        {
            while (Rows.Count > 0)
                RemoveAt(0);

            using (ICoreObjectCollection rowCollection = CoreObject.GetLinkedObjects("Rows"))
                foreach (ICoreObject rcObject in rowCollection.Cast<ICoreObject>())
                {
                    Add(SimTableGridRow.GetBl(rcObject));
                }
            Add(null);
        }

        /// <summary>
        /// Because GetIndex moves a real row in front of a trailing empty row, asking for index
        /// Count places the new row at Count - 1.
        /// </summary>
        public IDomainGridObject CreateNewItem(int index)
        {
            var items = CreateRowCoreObject();
            Insert(index, items);
            return items;
        }

        /// <summary>
        /// The attribute is set before insertion, so the row already holds the value when the add
        /// event fires.
        /// </summary>
        public IDomainGridObject CreateNewItem(int index, string attributeId, object value)
        {
            var items = CreateRowCoreObject();
            items.SetAttribute(attributeId, value);
            Insert(index, items);
            return items;
        }

        public bool IsAttributeSupported4NewItem(int index, string attributeId)
        {
            return true;
        }

        public bool IsAttributeReadOnly4NewItem(int index, string attributeId)
        {
            return false;
        }

        public Type GetAttributeType4NewItem(int index, string attributeId)
        {
            return null;
        }

        public IList GetSupportedAttributeValues4NewItem(int index, string attributeId)
        {
            return null;
        }
        /// <summary>
        /// Equals is called on id itself, so id must not be null; returns null when no row matches.
        /// </summary>
        public IDomainGridObject Lookup(object id)
        {
            return Rows.FirstOrDefault(o => id.Equals(o.Id));
        }
        /// <summary>
        /// The index is taken before removal so subscribers learn the row's former position;
        /// unsubscribing keeps a removed row from reaching OnRowDeleted later.
        /// </summary>
        public void Remove(IDomainGridObject value)
        {
            var idx = IndexOf(value);
            Rows.Remove(value);

            var geo = value as IDomainGridObjectEvents;
            if (geo != null)
                geo.ObjectDeletedEvent -= OnRowDeleted;

            Events.Fire(() =>
                ObjectRemovedFromCollectionEvent(this, new DomainGridObjectCollectionEventArgs(idx)));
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
            Rows.CopyTo(array, index);
        }

        public int FindDeep(object value)
        {
            return IndexOf(value);
        }

        public object Context { get; set; }
        public object Filter { get; set; }
        public object SortCondition { get; set; }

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
        /// Returns the count taken before insertion, which differs from the row's position when
        /// GetIndex moves it. Example: rows A and the placeholder (Count 2); adding B puts it at 1,
        /// the proxy moves to 2, and 2 is returned.
        /// </summary>
        public int Add(object value)
        {
            var count = Rows.Count;
            Insert(count, value);
            return count;
        }

        public bool Contains(object value)
        {
            return ((IList)Rows).Contains(value);
        }

        public void Clear()
        {
            while (Rows.Count > 0)
                RemoveAt(0);
        }

        public int IndexOf(object value)
        {
            return ((IList)Rows).IndexOf(value);
        }

        /// <summary>
        /// A null value becomes a new proxy row, which is how the placeholder is made. The add
        /// event carries the adjusted index and is skipped while the batch flag is set or the bulk
        /// service reports an operation in progress.
        /// </summary>
        public void Insert(int index, object value)
        {
            value = value ?? new SimTableGridRowProxy(this);
            index = GetIndex(index, value);

            ((IList)Rows).Insert(index, value);

            var geo = value as IDomainGridObjectEvents;
            if (geo != null)
                geo.ObjectDeletedEvent += OnRowDeleted;

            if (!ShouldSkipObjectAddedEvent && !BulkService.BulkOperationStarted)
            {
                Events.Fire(() =>
                    ObjectAddedToCollectionEvent(this, new DomainGridObjectCollectionEventArgs(index)));
            }
        }
        /// <summary>
        /// An index of -1 means append. Values that are not grid objects and empty rows keep the
        /// requested index; a real row aimed at the end goes one slot earlier when the last row is
        /// empty, keeping that row last. Example: Count 4 with an empty last row and index -1 gives
        /// 4, then 3.
        /// </summary>
        private int GetIndex(int index, object value)
        {
            // appending
            if (index == -1) index = Rows.Count;

            var geo = value as IDomainGridObject;

            if (geo == null || geo.IsEmptyRow)
                return index;

            // trying to insert after the last row and the last row is an empty row
            if (index == Rows.Count && Rows.Any() && Rows.Last().IsEmptyRow)
                return index - 1;

            return index;
        }

        /// <summary>
        /// Values that are not grid objects are ignored.
        /// </summary>
        public void Remove(object value)
        {
            var geo = value as IDomainGridObject;
            if (geo != null)
                Remove(geo);
        }

        public void RemoveAt(int index)
        {
            IDomainGridObject rowCore = Rows[index];
            Remove(rowCore);
        }

        IDomainGridObject IDomainGridObjectCollection.this[int index]
        {
            get { return Rows[index]; }
        }

        /// <summary>
        /// The setter swaps a row without events and without moving the deletion subscription to
        /// the new row.
        /// </summary>
        public object this[int index]
        {
            get { return Rows[index]; }
            set { Rows[index] = (IDomainGridObject)value; }
        }

        public bool IsReadOnly
        {
            get { return ((IList)Rows).IsReadOnly; }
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

        /// <summary>
        /// No services are offered; every request returns null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return null;
        }
        
        /// <summary>
        /// Creates the row's core object without inserting it into this list.
        /// </summary>
        public IDomainGridObject CreateNewItem()
        {
            return CreateRowCoreObject();
        }

        public event DomainGridObjectCollectionEventHandler ObjectAddedToCollectionEvent = delegate { };
        public event DomainGridObjectCollectionEventHandler ObjectRemovedFromCollectionEvent = delegate { };

        public static SimTableGrid GetBl(ICoreObject co)
        {
            return co.GetBl<SimTableGrid>("PlcSim.SimTable.DomainGrid.SimTableGrid");
        }

        /// <summary>
        /// A row that reports its own deletion is taken out of the list, which raises the removal
        /// event.
        /// </summary>
        private void OnRowDeleted(object sender, DomainGridObjectEventArgs e)
        {
            var row = e.Object;
            Remove(row);
        }
        
        /// <summary>
        /// Runs the generic create command on the table's core object with the row type name and
        /// input validation off, then wraps the returned core object as a SimTableGridRow; needs
        /// CoreObject to be set.
        /// </summary>
        private SimTableGridRow CreateRowCoreObject()
        {
            var commandProcessor = CoreObject.GetDlc<ICommandProcessor>();
            var createRow = commandProcessor.CreateCommand("Common.Create");
            createRow.CommandObjects = new List<ICoreObject> { CoreObject };
            createRow.Arguments = new NameObjectCollection
            {
                { "Type", SimTableRow.FullName },
                { "RequiresInputValidation", "false" },
            };
            commandProcessor.Execute(createRow);
            return SimTableGridRow.GetBl(createRow.CommandResult.ReturnValue as ICoreObject);
        }

        /// <summary>
        /// The flag is a plain bool, not a counter, so nested batches end at the first
        /// EndBatchRowCreation.
        /// </summary>
        public void BeginBatchRowCreation()
        {
            ShouldSkipObjectAddedEvent = true;
        }

        /// <summary>
        /// Clears the flag and restores the placeholder when the last row is not empty; Rows must
        /// not be empty here, since Last throws on an empty list.
        /// </summary>
        public void EndBatchRowCreation()
        {
            ShouldSkipObjectAddedEvent = false;
            if (Rows.Last().IsEmptyRow == false)
                Add(null);
        }

        /// <summary>
        /// Raises a single add event with index -1 rather than a row position; OnAutoFillEnd calls
        /// it once a batch is over.
        /// </summary>
        public void Refresh()
        {
            Events.Fire(() =>
                ObjectAddedToCollectionEvent(this, new DomainGridObjectCollectionEventArgs(-1)));
        }
    }
}
