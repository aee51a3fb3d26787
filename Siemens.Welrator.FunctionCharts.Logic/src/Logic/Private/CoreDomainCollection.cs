/*
 * Presents a core object collection as a domain collection anchored on a domain object.
 * Enumeration and index access map each core object through DomainFactory and then resolve it as a
 * link target relative to the anchor and the optional target type. Index lookup goes the other
 * way, through the domain object's CoreObject. Initialize must run for an ordered collection to
 * forward core change events as OnCollectionChanged(false), and Dispose releases the wrapped core
 * collection before the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class CoreDomainCollection : DomainCollection, IDomainLinkCollection, IDisposable
    {
        protected readonly DomainObject m_Anchor;
        protected readonly ICoreObjectCollection m_CoreCollection;
        /// <summary>
        /// Zero means no type restriction; a non-zero ID makes GetSourceIndex reject objects that
        /// are not of this type and is passed on when resolving link targets.
        /// </summary>
        protected readonly int m_TargetTypeId;

        public CoreDomainCollection(DomainObject anchor, ICoreObjectCollection collection, DomainCollectionKind kind, int targetTypeId = 0) : base(kind)
        {
            m_Anchor = anchor;
            m_CoreCollection = collection;
            m_TargetTypeId = targetTypeId;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Only ordered collections subscribe to core change notifications, so other kinds get
            // no change events from this class.
            if (Kind == DomainCollectionKind.Ordered)
            {
                ((ICoreObjectCollectionEvents)m_CoreCollection).CollectionChangedEvent += CoreCollection_CollectionChangedEvent;
            }
        }

        public override void Dispose()
        {
            // The finally block makes base.Dispose run even if disposing the core collection
            // throws.
            try
            {
                m_CoreCollection.Dispose();
            }
            finally
            {
                base.Dispose();
            }
        }

        public override DomainObject Anchor
        {
            get { return m_Anchor; }
        }

        protected override bool IndexedSource
        {
            get { return true; }
        }

        protected override IEnumerator<IDomainObject> GetSourceEnumerator(DomainCollectionFilter filter)
        {
            foreach (ICoreObject coreObject in m_CoreCollection)
            {
                IDomainObject child = ToDomainObject(coreObject, true);
                // A null filter lets every mapped child through; the filter is applied after
                // mapping, so it sees the resolved link target.
                if (filter == null || filter.IsMatch(child))
                {
                    yield return child;
                }
            }
        }

        protected override int GetSourceCount()
        {
            return m_CoreCollection.Count;
        }

        protected override IDomainObject GetSource(int index)
        {
            return ToDomainObject(m_CoreCollection[index], true);
        }

        protected override int GetSourceIndex(IDomainObject obj)
        {
            // Objects that are not DomainObject instances, or whose type does not match a non-zero
            // target type, get -1 without the core collection being asked.
            if (obj is DomainObject doObj && (m_TargetTypeId == 0 || doObj.DomainType.IsTypeOf(m_TargetTypeId)))
            {
                return ToSourceIndex(doObj);
            }
            return -1;
        }

        protected virtual IDomainObject ToDomainObject(ICoreObject coreObject, bool throwOnError)
        {
            // If the factory yields null, the null-conditional returns null instead of resolving a
            // link target.
            return (DomainFactory.Map<DomainObject>(coreObject, throwOnError))?.ResolveLinkTarget(m_Anchor, m_TargetTypeId);
        }

        protected virtual int ToSourceIndex(DomainObject domainObject)
        {
            return m_CoreCollection.IndexOf(domainObject.CoreObject);
        }

        IDomainObject IDomainLinkCollection.SourceObject
        {
            get { return m_Anchor; }
        }

        private void CoreCollection_CollectionChangedEvent(object sender, CoreObjectCollectionChangedEventArgs e)
        {
            // The event arguments are ignored, so every core change is reported the same way.
            OnCollectionChanged(false);
        }

    }
}
