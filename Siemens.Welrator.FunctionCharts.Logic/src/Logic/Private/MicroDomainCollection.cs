/*
 * Exposes a micro object collection as a domain collection anchored on a domain object. Each micro
 * object is mapped to its domain object and resolved as a link target against the anchor and an
 * optional target type. Items are reachable both by enumeration and by index, and GetSourceIndex
 * maps a domain object back to its micro object's position. In Cache mode changes are forwarded as
 * collection-changed notifications, using the committed-changes event when the micro collection
 * offers it. Derived classes can swap the micro collection through the MicroCollection property,
 * which disposes the previous one.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.Utilities.Exceptions;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class MicroDomainCollection : DomainCollection, IDomainLinkCollection
    {
        protected readonly DomainObject m_Anchor;
        /// <summary>
        /// Zero means no type restriction in GetSourceIndex; the value is also passed to every
        /// ResolveLinkTarget call.
        /// </summary>
        protected readonly int m_TargetTypeId;
        /// <summary>
        /// Owned by this collection: disposed in Dispose and when replaced through MicroCollection.
        /// A null value reads as an empty collection.
        /// </summary>
        private IMicroObjectCollection m_MicroCollection;

        public MicroDomainCollection(DomainObject anchor, IMicroObjectCollection microCollection, DomainCollectionKind kind, int targetTypeId = 0)
            : base(kind)
        {
            m_Anchor = anchor;
            m_MicroCollection = microCollection;
            m_TargetTypeId = targetTypeId;
        }

        public override void Initialize()
        {
            base.Initialize();
            InitEvent();
        }

        public override void Dispose()
        {
            try
            {
                m_MicroCollection?.Dispose();
            }
            finally
            {
                base.Dispose();
            }
        }

        public override DomainObject Anchor => m_Anchor;

        protected override bool IndexedSource => true;

        protected override IEnumerator<IDomainObject> GetSourceEnumerator(DomainCollectionFilter filter)
        {
            // The current collection is captured so that a replacement through MicroCollection
            // during enumeration can be detected after each element.
            var collection = m_MicroCollection;
            if (collection != null)
            {
                foreach (var microObject in collection)
                {
                    var domainObject = microObject.MapTo<DomainObject>(true).ResolveLinkTarget(m_Anchor, m_TargetTypeId);
                    if (filter == null || filter.IsMatch(domainObject))
                    {
                        yield return domainObject;
                    }

                    // Checked after every element, including ones the filter rejected, so a
                    // swapped collection stops the loop before the next item is read.
                    if (collection != m_MicroCollection)
                    {
                        throw new InvalidOperationException("The collection was modified during enumeration");
                    }
                }
            }
        }

        protected override int GetSourceCount()
        {
            // A null micro collection counts as empty.
            return m_MicroCollection?.Count ?? 0;
        }

        protected override IDomainObject GetSource(int index)
        {
            var microCollection = m_MicroCollection;
            if (microCollection == null)
            {
                // With no micro collection every index is out of range.
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            IMicroObject microObject = microCollection[index];
            return microObject.MapTo<DomainObject>(true).ResolveLinkTarget(m_Anchor, m_TargetTypeId);
        }

        protected override int GetSourceIndex(IDomainObject obj)
        {
            if (obj is DomainObject domainElement)
            {
                // An object that is not of the target type can't be in this collection, so -1 is
                // returned without searching; a target type of 0 accepts any type.
                if (m_TargetTypeId == 0 || domainElement.DomainType.IsTypeOf(m_TargetTypeId))
                {
                    return m_MicroCollection?.IndexOf(domainElement.MicroObject) ?? -1;
                }
            }

            return -1;
        }

        IDomainObject IDomainLinkCollection.SourceObject => m_Anchor;

        protected IMicroObjectCollection MicroCollection
        {
            get => m_MicroCollection;
            // The previous collection is disposed before the new one is stored; InitEvent then
            // subscribes to the new one when the kind is Cache.
            set
            {
                m_MicroCollection?.Dispose();
                m_MicroCollection = value;
                InitEvent();
            }
        }

        private void InitEvent()
        {
            if (this.Kind == DomainCollectionKind.Cache && m_MicroCollection != null)
            {
                // Collections that support it notify once changes are committed; others notify on
                // each change.
                if (m_MicroCollection is IMicroObjectCollectionNotification)
                {
                    ((IMicroObjectCollectionNotification)m_MicroCollection).CollectionChangesCommittedEvent += MicroCollection_CollectionChangedEvent;
                }
                else
                {
                    m_MicroCollection.CollectionChangedEvent += MicroCollection_CollectionChangedEvent;
                }
            }
        }

        private void MicroCollection_CollectionChangedEvent(object sender, MicroCollectionChangedEventArgs e)
        {
            OnCollectionChanged(false);
        }
    }
}
