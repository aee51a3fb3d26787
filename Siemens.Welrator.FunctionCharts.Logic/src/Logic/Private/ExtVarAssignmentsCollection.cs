/*
 * Exposes the IO assignment wires of a set of external variables as a domain collection anchored
 * at a parent domain object. Enumeration maps each core object in the source collection to its
 * micro object and follows both its IOAssignmentsAsSource and IOAssignmentsAsSink links, mapping
 * each wire to an IOAssignment and applying the optional filter. Only dynamic collections track
 * changes: Initialize subscribes to membership changes of the core collection and to micro link
 * changes, and both paths end in OnCollectionChanged(false). Dispose removes the subscriptions and
 * disposes the core collection, so the collection is owned by this instance once passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Services;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Domain collection of variable assignments of external variables.
    /// </summary>
    internal sealed class ExtVarAssignmentsCollection : DomainCollection
    {
        /// <summary>
        /// Returned as Anchor and also used to find the working context the micro context is loaded
        /// from.
        /// </summary>
        private readonly DomainObject m_Parent;
        /// <summary>
        /// Disposed together with this collection in Dispose.
        /// </summary>
        private readonly ICoreObjectCollection m_ExtVarCollection;
        private readonly IMicroContext m_MicroContext;

        /// <summary>
        /// Handle from SubscribeNotification; OnExtVarChanged passes it back to query only the
        /// changes of this subscription, and Dispose resets it to the default value after
        /// unsubscribing.
        /// </summary>
        private MicroNotificationId m_NotificationId;

        public ExtVarAssignmentsCollection(DomainObject parent, ICoreObjectCollection extVarCollection, DomainCollectionKind kind)
            : base(kind)
        {
            m_Parent = parent;
            m_ExtVarCollection = extVarCollection;
            // Needed to map core objects to micro objects during enumeration and to subscribe to
            // link notifications.
            m_MicroContext = Tools.LoadMicroContext(Tools.GetWorkingContext(parent));
        }

        public override void Initialize()
        {
            base.Initialize();

            // Static collections get no change notifications.
            if (Kind == DomainCollectionKind.Dynamic)
            {
                m_ExtVarCollection.CollectionChangedEvent += ExtVarCollection_CollectionChangedEvent;
                // Only link creation, deletion and link changes on objects of type
                // ExternalVariableData2 are reported.
                m_NotificationId = m_MicroContext.SubscribeNotification(MicroNotificationType.DataChanges, 
                    MicroChangeTypes.CreatedAndDeletedLinks | MicroChangeTypes.ChangedLinksOfChangedObject, 
                    new TypeId[] { ExternalVariableData2.TypeId }, OnExtVarChanged);
            }
        }

        public override void Dispose()
        {
            // The finally block makes sure base.Dispose runs even if unsubscribing or disposing
            // the source fails.
            try
            {
                m_MicroContext.UnsubscribeNotification(m_NotificationId);
                m_NotificationId = new MicroNotificationId();

                m_ExtVarCollection.CollectionChangedEvent -= ExtVarCollection_CollectionChangedEvent;
                m_ExtVarCollection.Dispose();
            }
            finally
            {
                base.Dispose();
            }
        }

        public override DomainObject Anchor
        {
            get { return m_Parent; }
        }

        protected override bool IndexedSource
        {
            get { return false; }
        }

        protected override int GetSourceCount()
        {
            return m_ExtVarCollection.Count;
        }

        /// <summary>
        /// Items are yielded lazily, source wires before sink wires per variable; a variable with
        /// two source wires and one sink wire yields three IOAssignment objects, and a null filter
        /// lets every wire through.
        /// </summary>
        protected override IEnumerator<IDomainObject> GetSourceEnumerator(DomainCollectionFilter filter)
        {
            foreach (ICoreObject coreObject in m_ExtVarCollection)
            {
                IMicroObject microObject = m_MicroContext.GetMicroObject(coreObject);
                IEnumerable<IMicroObject> allWires =
                    microObject.EnumerateLinkedObjects(ExternalVarData.Relations.IOAssignmentsAsSource)
                    .Concat(microObject.EnumerateLinkedObjects(ExternalVarData.Relations.IOAssignmentsAsSink));
                foreach (IMicroObject microWire in allWires)
                {
                    IOAssignment domainWire = DomainFactory.Map<IOAssignment>(microWire, true);
                    if (filter == null || filter.IsMatch(domainWire))
                    {
                        yield return domainWire;
                    }
                }
            }
        }

        /// <summary>
        /// Any membership change raises a change event; the event arguments are not inspected.
        /// </summary>
        private void ExtVarCollection_CollectionChangedEvent(object sender, Siemens.Automation.ObjectFrame.Events.CoreObjectCollectionChangedEventArgs e)
        {
            OnCollectionChanged(false);
        }

        /// <summary>
        /// A change is raised only when some changed object had an assignment link changed and its
        /// host belongs to this collection, so changes on variables of other collections are
        /// ignored.
        /// </summary>
        private void OnExtVarChanged(MicroNotificationType notificationType, IMicroDataChanges dataChanges)
        {
            bool changed = dataChanges.GetChangedObjects(m_NotificationId).Any(
                obj => AssignmentsChanged(obj, dataChanges.GetObjectChanges(obj)) && m_ExtVarCollection.Contains(obj.Host));
            if (changed)
            {
                OnCollectionChanged(false);
            }
        }

        /// <summary>
        /// True when at least one changed link belongs to either of the two assignment relations.
        /// </summary>
        private static bool AssignmentsChanged(IMicroObject changedObject, IMicroObjectChanges changes)
        {
            return changes.GetChangedLinks().Any(
                link => link.Relation.Id == ExternalVarData.Relations.IOAssignmentsAsSource || link.Relation.Id == ExternalVarData.Relations.IOAssignmentsAsSink);
        }
    }
}
