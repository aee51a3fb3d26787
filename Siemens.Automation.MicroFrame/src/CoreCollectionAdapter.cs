/*
 * Presents a core object collection as a list of micro objects, with CoreHelper converting items
 * in both directions. Reads turn core objects into micro objects through the context, and writes
 * require a micro object that maps directly to a core object, or they throw. Change notification
 * is lazy: the adapter is subscribed to the core collection only while at least one handler is
 * attached. Core changes are translated and queued in the context's live pool rather than raised
 * at once, and InvokeCollectionChangedEvent is what delivers them to subscribers. The adapter owns
 * the wrapped collection and disposes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Automation.MicroFrame
{
    [DebuggerTypeProxy(typeof(MicroCollectionDebugView))]
    internal sealed class CoreCollectionAdapter : IMicroObjectCollection, IMicroCollectionEventSender
    {
        private readonly MicroContext m_Context;
        private readonly ICoreObjectCollection m_CoreCollection;
        /// <summary>
        /// The combined subscriber delegate; its change between null and non-null decides when the
        /// core event is hooked or unhooked.
        /// </summary>
        private EventHandler<MicroCollectionChangedEventArgs> m_CollectionChanged;

        public CoreCollectionAdapter(MicroContext context, ICoreObjectCollection coreCollection)
        {
            m_Context = context;
            m_CoreCollection = coreCollection;
        }
        #region IDisposable Members

        public void Dispose()
        {
            // Dropping the handlers first means nothing is delivered to subscribers once disposal
            // has begun.
            m_CollectionChanged = null;
            m_CoreCollection.Dispose();
        }

        #endregion
        public override string ToString()
        {
            return string.Format("{0}({1})", GetType().Name, m_CoreCollection);
        }

        public IMicroContext Context
        {
            get { return m_Context; }
        }

        public event EventHandler<MicroCollectionChangedEventArgs> CollectionChangedEvent
        {
            add
            {
                // The previous delegate is kept so the first subscriber can be detected: with no
                // handlers, temp is null and the field becomes non-null, so the core hook is
                // attached once, and a second add leaves it alone.
                EventHandler<MicroCollectionChangedEventArgs> temp = m_CollectionChanged;
                m_CollectionChanged += value;
                if ((temp == null) && (m_CollectionChanged != null))
                {
                    m_CoreCollection.CollectionChangedEvent += new CollectionChangedEventHandler(CoreCollection_CollectionChangedEvent);
                }
            }

            remove
            {
                EventHandler<MicroCollectionChangedEventArgs> temp = m_CollectionChanged;
                m_CollectionChanged -= value;
                // The core hook is detached only when the last handler goes; removing a handler
                // that was never added leaves the field non-null, so nothing is detached.
                if ((temp != null) && (m_CollectionChanged == null))
                {
                    // A new delegate instance still removes the earlier one because delegate
                    // equality compares target and method.
                    m_CoreCollection.CollectionChangedEvent -= new CollectionChangedEventHandler(CoreCollection_CollectionChangedEvent);
                }
            }
        }

        #region IList<IMicroObject> Membres

        public int IndexOf(IMicroObject item)
        {
            // The non-throwing conversion lets a null item, or one without a host id, give -1
            // instead of an exception.
            ICoreObject coreObject = CoreHelper.ToCoreObject(item, false);

            if (coreObject == null)
            {
                return -1;
            }

            return m_CoreCollection.IndexOf(coreObject);
        }

        public void Insert(int index, IMicroObject item)
        {
            Tools.CheckNonNull(item, "item");
            // A null item is rejected first, and an item that does not map to a core object throws
            // ArgumentException during conversion.
            ICoreObject coreObject = CoreHelper.ToCoreObject(item, true);
            m_CoreCollection.Insert(index, coreObject);
        }

        public void RemoveAt(int index)
        {
            m_CoreCollection.RemoveAt(index);
        }

        public IMicroObject this[int index]
        {
            get
            {
                ICoreObject coreObject = m_CoreCollection[index];
                // The result can be null when the context gives no host for the stored core
                // object.
                return CoreHelper.ToMicroObject(coreObject, m_Context);
            }
            set
            {
                Tools.CheckNonNull(value, "value");
                ICoreObject coreObject = CoreHelper.ToCoreObject(value, true);
                m_CoreCollection[index] = coreObject;
            }
        }
        #endregion

        #region ICollection<IMicroObject> Membres

        public void Add(IMicroObject item)
        {
            Tools.CheckNonNull(item, "item");
            ICoreObject coreObject = CoreHelper.ToCoreObject(item, true);
            m_CoreCollection.Add(coreObject);
        }

        public void Clear()
        {
            m_CoreCollection.Clear();
        }

        public bool Contains(IMicroObject item)
        {
            ICoreObject coreObject = CoreHelper.ToCoreObject(item, false);
            // Null items and items without a host id are reported as not contained rather than
            // throwing.
            return coreObject != null ? m_CoreCollection.Contains(coreObject) : false;
        }

        public void CopyTo(IMicroObject[] array, int arrayIndex)
        {
            Tools.CheckNonNull(array, "array");
            // The whole collection must fit: with Count 3 and an array of length 5, arrayIndex 2
            // passes (2 + 3 = 5) while 3 throws.
            if (arrayIndex < 0 || arrayIndex + m_CoreCollection.Count > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            foreach (ICoreObject coreObject in m_CoreCollection)
            {
                array[arrayIndex++] = CoreHelper.ToMicroObject(coreObject, m_Context);
            }
        }

        public int Count
        {
            get { return m_CoreCollection.Count; }
        }

        public bool IsReadOnly
        {
            get { return m_CoreCollection.IsReadOnly; }
        }

        public bool Remove(IMicroObject item)
        {
            Tools.CheckNonNull(item, "item");
            ICoreObject coreObject = CoreHelper.ToCoreObject(item, true);
            // The return value is the membership test taken before the removal, so false means the
            // item was not there.
            bool temp = m_CoreCollection.Contains(coreObject);
            m_CoreCollection.Remove(coreObject);
            return temp;
        }
        #endregion

        #region IEnumerable<MicroObject> Membres

        public IEnumerator<IMicroObject> GetEnumerator()
        {
            // Each element is converted only as it is yielded, so an element without a host comes
            // out as null.
            foreach (ICoreObject coreObject in m_CoreCollection)
            {
                yield return CoreHelper.ToMicroObject(coreObject, m_Context);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Events

        public void InvokeCollectionChangedEvent(MicroCollectionChangedEventArgs e)
        {
            // Without subscribers the queued change is dropped.
            if (m_CollectionChanged != null)
            {
                m_CollectionChanged(this, e);
            }
        }

        private void CoreCollection_CollectionChangedEvent(object sender, CoreObjectCollectionChangedEventArgs e)
        {
            // When the core event carries no hints, changes stays null and the queued arguments
            // carry null, not an empty list.
            List<MicroCollectionChange> changes = null;

            if (e.HasHints)
            {
                changes = new List<MicroCollectionChange>(e.Hints.Count);

                foreach (CoreObjectCollectionEventArgs hint in e.Hints)
                {
                    MicroCollectionChange change = new MicroCollectionChange(CoreHelper.ToMicroObject(hint.Object, m_Context), hint.OldPosition, hint.NewPosition);

                    changes.Add(change);
                }
            }

            // The change is registered with the live pool against this adapter instead of being
            // raised here.
            m_Context.LivePool.RegisterPendingCollectionEvents(this, new MicroCollectionChangedEventArgs(changes));
        }
        #endregion
    }
}
