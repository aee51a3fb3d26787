/*
 * Abstract base for a grid collection that keeps its rows in one ArrayList and exposes them
 * through both the grid-object collection interface and the plain IList interface; subclasses
 * supply querying, lookup, deep search, clearing and the context object. The command processor and
 * common object id service are loaded lazily from the working context's DLC manager the first time
 * they are read. Removal by value goes through RemoveAtIntern: with a removed-event subscriber the
 * event is raised and the list is left untouched here, otherwise the row is deleted directly.
 * Disposing calls the subclass's Clear.
 */
using System;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;
using System.Collections;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public abstract class DomainGridCollectionBase :
        IDomainGridObjectCollectionEvents, IDomainGridObjectCollection, IList, ICollection, IEnumerable, IDisposable
    {
        public abstract int FindDeep(Object value);
        
        private IWorkingContext m_WorkingContext;
        private string m_Policy;
        private IDomainGridObjectCollectionContext m_DomainGridContext;
        private DomainGridFactoryBase m_DomainGridFactory;
        /// <summary>
        /// Backing store for every list operation in this class; the first constructor creates an
        /// empty list, while the second adopts the caller's list, so both sides then see the same
        /// additions and removals.
        /// </summary>
        private ArrayList m_ItemList;
        /// <summary>
        /// Read by both DomainObject and ContextDomainObject; it stays null until
        /// ContextDomainObject is assigned, because neither constructor sets it.
        /// </summary>
        private IDomainObject m_ContextDomainObject;
        /// <summary>
        /// Written only through SortCondition and returned as is by GetSortOrders, so it is null
        /// until a SortOrder[] is assigned.
        /// </summary>
        private SortOrder[] m_SortOrders;
        /// <summary>
        /// Both service fields start null and are filled on first access by their properties, which
        /// need WorkingContext to be non-null at that point.
        /// </summary>
        private ICommandProcessor m_CommandProcessorDlc;
        private ICommonObjectIdService m_CommonObjectIdService;

        public abstract void ExecuteQuery();

        /// <summary>
        /// Read-only view of the same field that ContextDomainObject can set.
        /// </summary>
        public IDomainObject DomainObject
        {
            get { return m_ContextDomainObject; }
        }

        public IWorkingContext WorkingContext
        {
            get { return m_WorkingContext; }
        }

        public string Policy
        {
            get { return m_Policy; }
        }

        public DomainGridFactoryBase DomainGridFactory
        {
            get { return m_DomainGridFactory; }
            set { m_DomainGridFactory = value; }
        }

        public IDomainGridObjectCollectionContext DomainGridContext
        {
            get { return m_DomainGridContext; }
            set { m_DomainGridContext = value; }
        }

        /// <summary>
        /// Setting this replaces the backing list for all later list operations; the previous
        /// list's items are neither cleared nor disposed here.
        /// </summary>
        public ArrayList ItemList
        {
            get { return m_ItemList; }
            set { m_ItemList = value; }
        }

        public IDomainObject ContextDomainObject
        {
            get { return m_ContextDomainObject; }
            set { m_ContextDomainObject = value; }
        }

        public ICommandProcessor CommandProcessorDlc
        {
            get {
                if (m_CommandProcessorDlc == null)
                {
                    // If the loaded object is not an ICommandProcessor, the cast yields null,
                    // nothing is cached, and the next read calls Load again.
                    m_CommandProcessorDlc = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor", true) as ICommandProcessor;
                }
                return m_CommandProcessorDlc; }
        }

        public abstract object Context {get; set;}

        public SortOrder[] GetSortOrders()
        {
            return m_SortOrders;
        }

        protected ICommonObjectIdService CommonObjectIdService
        {
            get
            {
                if (m_CommonObjectIdService == null)
                {
                    // Unlike the command processor load, this Load call passes no second argument;
                    // a result of the wrong type likewise leaves the cache null.
                    m_CommonObjectIdService = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService;
                }
                return m_CommonObjectIdService;
            }
        }

        /// <summary>
        /// These internal fields are raised directly inside the assembly, while outside code
        /// subscribes through ObjectAddedToCollectionEvent and ObjectRemovedFromCollectionEvent,
        /// which forward to them.
        /// </summary>
        internal event DomainGridObjectCollectionEventHandler m_ObjectAddedEvent;
        internal event DomainGridObjectCollectionEventHandler m_ObjectRemovedEvent;

        /// <summary>
        /// True as soon as any handler is subscribed, which is exactly the condition that makes
        /// RemoveAtIntern raise the event instead of deleting the row.
        /// </summary>
        public bool IsObjectRemovedEventDefined
        {
            get
            {
                return ((m_ObjectRemovedEvent != null) ? true : false);
            }
        }

        /// <summary>
        /// Forwards the given sender and arguments unchanged to the subscribers; with no subscriber
        /// the call does nothing.
        /// </summary>
        public void ObjectAddedEvent(object sender, DomainGridObjectCollectionEventArgs e)
        {
            if (null != m_ObjectAddedEvent)
                m_ObjectAddedEvent(sender, e);
        }

        public void ObjectRemovedEvent(object sender, DomainGridObjectCollectionEventArgs e)
        {
            if (null != m_ObjectRemovedEvent)
                m_ObjectRemovedEvent(sender, e);
        }

        public abstract IDomainGridObject Lookup(object id);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not consulted, so both dispose paths end in the subclass's Clear.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Clear();
        }

        public abstract void Clear();

        /// <summary>
        /// Starts with an empty list; the context object and the sort orders remain null until they
        /// are assigned.
        /// </summary>
        protected DomainGridCollectionBase(IWorkingContext workingContext,
                      string policy,
                      IDomainGridObjectCollectionContext domainGridContext,
                      DomainGridFactoryBase domainGridFactory)
        {
            m_ItemList = new ArrayList();
            m_WorkingContext = workingContext;
            m_Policy = policy;
            m_DomainGridContext = domainGridContext;
            m_DomainGridFactory = domainGridFactory;
        }

        /// <summary>
        /// Takes the working context as its third parameter, unlike the other constructor where it
        /// comes first, and stores the passed list itself as the backing list.
        /// </summary>
        protected DomainGridCollectionBase(ArrayList BlockVariableList,
                      string policy,
                      IWorkingContext workingContext,
                      IDomainGridObjectCollectionContext domainGridContext,
                      DomainGridFactoryBase domainGridFactory)
        {
            m_ItemList = BlockVariableList;
            m_WorkingContext = workingContext;
            m_Policy = policy;
            m_DomainGridContext = domainGridContext;
            m_DomainGridFactory = domainGridFactory;
        }

        public event DomainGridObjectCollectionEventHandler
            ObjectAddedToCollectionEvent
        {
            add
            {
                m_ObjectAddedEvent += value;
            }

            remove
            {
                m_ObjectAddedEvent -= value;
            }
        }

        public event DomainGridObjectCollectionEventHandler
            ObjectRemovedFromCollectionEvent
        {
            add
            {
                m_ObjectRemovedEvent += value;
            }

            remove
            {
                m_ObjectRemovedEvent -= value;
            }
        }
        public void SuspendEvents()
        {
        }
        
        public void ResumeEvents()
        {
        }

        public virtual bool IsAttributeReadOnly4NewItem(int index, string attributeId)
        {
            return false;
        }

        /// <summary>
        /// Returns null when the list is null or empty, when index is at or past Count (for example
        /// index 3 with 3 rows), or when the entry is not an IDomainGridObject.
        /// </summary>
        public virtual IDomainGridObject this[int index]
        {
            get {
                if (m_ItemList != null && m_ItemList.Count > index && m_ItemList.Count != 0)
                {
                    return m_ItemList[index] as IDomainGridObject;
                }
                return null;}
        }

        public virtual void CopyTo(IDomainGridObject[] array, int index)
        {
        }

        public virtual System.Collections.IList GetSupportedAttributeValues4NewItem(int index, string attributeId)
        {
            return null;
        }

        /// <summary>
        /// The setter keeps the value only when it is a SortOrder[]; any other value, or null,
        /// clears the stored sort orders. DomainGridFactoryBase.CreateSortCondition returns its
        /// array unchanged, so its result passes through here intact.
        /// </summary>
        public virtual object SortCondition
        {
            get { return m_SortOrders; }
            set
            {
                m_SortOrders = value as SortOrder[];
            }
        }
        
        public virtual bool Contains(IDomainGridObject value)
        {
            return m_ItemList.Contains(value);
        }

        /// <summary>
        /// Finds the first row equal to value; a miss leaves the list alone, and a hit is removed
        /// through RemoveAtIntern so removed-event subscribers take part.
        /// </summary>
        public virtual void Remove(IDomainGridObject value)
        {
            if (m_ItemList.Count > 0)
            {
                int index = m_ItemList.IndexOf(value);
                if (index >= 0)
                {
                    RemoveAtIntern(index);
                }
            }
        }

        public virtual int IndexOf(IDomainGridObject value)
        {
            return m_ItemList.IndexOf(value);
        }

        public virtual bool IsAttributeSupported4NewItem(int index, string attributeId)
        {
            return false;
        }

        public virtual System.Type GetAttributeType4NewItem(int index, string attributeId)
        {
            return null;
        }


        public virtual Object Filter
        {
            get { return null; }
            set
            {
            }
        }

        public virtual IDomainGridObject CreateNewItem(int index, string attributeId, object value)
        {
            return null;
        }

        public virtual IDomainGridObject CreateNewItem(int index)
        {
            return null;
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Unlike the typed indexer, this one has no range check, so ArrayList throws for an index
        /// outside 0 to Count-1, and the setter stores any object without a type check.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return m_ItemList[index];
            }

            set
            {
                m_ItemList[index] = value;
            }
        }

        /// <summary>
        /// When a handler exists, it receives this collection, the index and false, and the row is
        /// not deleted here; the row only leaves the list if a handler removes it.
        /// </summary>
        internal virtual void RemoveAtIntern(int index)
        {
            if (m_ObjectRemovedEvent != null)
            {
                m_ObjectRemovedEvent(this, new DomainGridObjectCollectionEventArgs(index, false));
            }
            else
            {
                m_ItemList.RemoveAt(index);
            }
        }
        /// <summary>
        /// Deletes directly and raises no event, even when removed-event handlers are subscribed.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            m_ItemList.RemoveAt(index);
        }


        /// <summary>
        /// Like Insert, this only places the value in the list and raises no added event.
        /// </summary>
        internal virtual void InsertIntern(int index, object value)
        {
            m_ItemList.Insert(index, value);
        }
        public virtual void Insert(int index, object value)
        {
            m_ItemList.Insert(index, value);
        }

        public virtual void Remove(object value)
        {

        }
        public virtual bool Contains(object value)
        {
            return m_ItemList.Contains(value);
        }
        public virtual int IndexOf(object value)
        {
            return m_ItemList.IndexOf(value);
        }
        public virtual int Add(object value)
        {
            return 0;
        }
        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }
        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }
        public virtual int Count
        {
            get
            {
                return m_ItemList.Count;
            }
        }
        public virtual void CopyTo(Array array, int index)
        {
            m_ItemList.CopyTo(array, index);
        }
        public virtual object SyncRoot
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// This is the ArrayList's own enumerator, so changing the list while enumerating makes the
        /// next MoveNext throw.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            return m_ItemList.GetEnumerator();
        }

        /// <summary>
        /// Scans front to back and stops at the first row whose wrapped domain object is equal by
        /// object.Equals, which also treats two nulls as equal. That row is removed, disposed and
        /// its former index returned. For example, with rows [A, B, C] where B wraps the object, it
        /// returns 1 and leaves [A, C]. It returns -1 when nothing matches, and no removed event is
        /// raised.
        /// </summary>
        public int RemoveAndDisposeDomainGridObject(IDomainObject domainObject)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                DomainGridObjectBase domainGridObject = ItemList[i] as DomainGridObjectBase;
                if (domainGridObject != null && object.Equals(domainGridObject.DomainObject, domainObject))
                {
                    ItemList.RemoveAt(i);
                    domainGridObject.Dispose();
                    return i;
                }
            }
            return -1;
        }
    }
}
