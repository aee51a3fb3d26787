// Defines the HostChangeAnalyzer class
namespace Siemens.Automation.MicroFrame
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics.Collections.Generic;
    using Siemens.Automation.MicroFrame.CoreModel;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Notification;

    /// <summary>
    /// Helper class that analyses lower frame host notifications and creates the corresponding object notifications
    /// </summary>
    internal sealed class HostChangeAnalyzer
    {
        /// <summary>
        /// Host context used to read the links of an object when walking the aggregation tree and
        /// when scanning global relations.
        /// </summary>
        private readonly HostContext m_HostContext;

        private readonly Host m_Host;

        /// <summary>
        /// Subscription lists keyed by local object ID. The entry under LocalObjectId.InvalidId
        /// holds subscriptions for the whole host, so it is expanded into every object reachable
        /// from LocalObjectId.HostId or checked alongside an object's own entry.
        /// </summary>
        private readonly PEDictionary<LocalObjectId, SubscriptionList> m_Subscriptions;

        /// <summary>
        /// Creates an instance for processing the Features Level changes on a host.
        /// </summary>
        /// <param name="hostContext">The microHost context.</param>
        /// <param name="subscriptions">Gets the subscriptions.</param>
        public HostChangeAnalyzer(HostContext hostContext, PEDictionary<LocalObjectId, SubscriptionList> subscriptions)
        {
            m_HostContext = hostContext;
            m_Host = hostContext.Host;

            m_Subscriptions = subscriptions;
        }

        /// <summary>
        /// Adds the changes on micro objects.
        /// </summary>
        /// <param name="notificationType">The notification type.</param>
        /// <param name="hostChanges">The host changes.</param>
        /// <param name="dataChanges">The data changes.</param>
        public void CollectDataChanges(NotificationType notificationType, IObjectChanges hostChanges, DataChanges dataChanges)
        {
            // Without host changes or a subscription table nothing is recorded. Host creation and
            // host deletion are handled exclusively, so attribute and link analysis only runs for
            // a host that was neither created nor deleted in this notification.
            if (hostChanges != null && m_Subscriptions != null)
            {
                if (hostChanges.IsCreated)
                {
                    foreach (KeyValuePair<LocalObjectId, SubscriptionList> item in m_Subscriptions)
                    {
                        // Each subscription entry interested in ObjectCreated adds records to
                        // dataChanges; CreateObjectChanges returns the existing record for an
                        // object, so overlapping entries do not duplicate it.
                        if (SubscriptionList.IsInterested(item.Value, MicroChangeTypes.ObjectCreated))
                        {
                            if (item.Key == LocalObjectId.InvalidId)
                            {
                                // The whole-host entry marks every object reachable through
                                // aggregation as created, starting with the host object itself.
                                VisitHierarchy(LocalObjectId.HostId, (id, type) =>
                                {
                                    ObjectChanges oc = dataChanges.CreateObjectChanges(m_Host, id);
                                    oc.ChangeState(MicroChangeTypes.ObjectCreated);
                                });
                            }
                            else
                            {
                                // A specific object is reported as created only while its
                                // relation-data entry still reads non-null; otherwise it is
                                // skipped.
                                if (!IsDeleted(item.Key))
                                {
                                    ObjectChanges oc = dataChanges.CreateObjectChanges(m_Host, item.Key);
                                    oc.ChangeState(MicroChangeTypes.ObjectCreated);
                                }
                            }
                        }
                    }
                }
                else if (hostChanges.IsDeleted)
                {
                    foreach (KeyValuePair<LocalObjectId, SubscriptionList> item in m_Subscriptions)
                    {
                        if (SubscriptionList.IsInterested(item.Value, MicroChangeTypes.ObjectDeleted))
                        {
                            // For a deleted host the whole-host entry reports only the host
                            // object, not its descendants, whereas a specific entry reports
                            // exactly that object.
                            if (item.Key == LocalObjectId.InvalidId)
                            {
                                ObjectChanges oc = dataChanges.CreateObjectChanges(m_Host, LocalObjectId.HostId);
                                oc.ChangeState(MicroChangeTypes.ObjectDeleted);
                            }
                            else
                            {
                                ObjectChanges oc = dataChanges.CreateObjectChanges(m_Host, item.Key);
                                oc.ChangeState(MicroChangeTypes.ObjectDeleted);
                            }
                        }
                    }
                }
                else
                {
                    if (hostChanges.IsAttributesChanged)
                    {
                        foreach (IAttributeChange item in hostChanges.GetChangedAttributes())
                        {
                            // Each changed lower-level attribute belongs either to the
                            // attribute-data set or to the relation-data set; other sets are
                            // ignored. In both handled sets the attribute name is decoded into
                            // object ID, element ID and element key.
                            AttributeSetId setId = item.AttributeSetInfo.Id;
                            if (setId == m_Host.Meta.AttributeDataInfo.Id)
                            {
                                Encoder.ElementDescriptor ed = Encoder.DecodeExpando(item.AttributeName);
                                // An attribute change is recorded only for a decodable object that
                                // has its own or a whole-host subscriber for AttributeChanged. The
                                // original change item is attached only for Instance
                                // notifications; other notification types pass null.
                                if (ed.ObjectId != LocalObjectId.InvalidId && IsAnyoneInterestedIn(ed.ObjectId, MicroChangeTypes.AttributeChanged))
                                {
                                    ObjectChanges lfChanges = dataChanges.CreateObjectChanges(m_Host, ed.ObjectId);
                                    lfChanges.AddChange(new MicroAttributeSetId(ed.ElementId), ed.ElementKey, notificationType == NotificationType.Instance ? item : null);
                                }
                            }
                            else if (setId == m_Host.Meta.RelationDataInfo.Id)
                            {
                                Encoder.ElementDescriptor ed = Encoder.DecodeExpando(item.AttributeName);
                                // Only relation-data entries without an element key are analysed;
                                // keyed entries are ignored.
                                if (ed.ObjectId != LocalObjectId.InvalidId && ed.ElementKey == null)
                                {
                                    // Element ID 0 is the entry whose value tells whether the
                                    // object exists: its current value is read back, non-null
                                    // becoming ObjectCreated and null becoming ObjectDeleted.
                                    if (ed.ElementId == 0)
                                    {
                                        // reporting single link change as an attribute change is not reported
                                        if (IsAnyoneInterestedIn(ed.ObjectId, MicroChangeTypes.ObjectCreated | MicroChangeTypes.ObjectDeleted | MicroChangeTypes.ObjectChanged))
                                        {
                                            ObjectChanges lfChanges = dataChanges.CreateObjectChanges(m_Host, ed.ObjectId);
                                            object link = m_Host.ReadRelationData(item.AttributeName);
                                            lfChanges.ChangeState(link != null ? MicroChangeTypes.ObjectCreated : MicroChangeTypes.ObjectDeleted);
                                        }
                                    }
                                    else
                                    {
                                        // Any other element ID names a relation of the object, so
                                        // only the relation ID is recorded when someone wants
                                        // LinkChanged.
                                        if (IsAnyoneInterestedIn(ed.ObjectId, MicroChangeTypes.LinkChanged))
                                        {
                                            ObjectChanges lfChanges = dataChanges.CreateObjectChanges(m_Host, ed.ObjectId);

                                            // do not add changed attribute, as value is undefined i.e. may still contain old value
                                            lfChanges.AddChange(new MicroRelationId(ed.ElementId));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // analyze if the Host Type change corresponds to a global link change in Micro level
                    HashSet<int> changedHandles = GetChangedHostHandles(hostChanges);

                    // Changed host handles are matched against the global links of every object a
                    // LinkChanged subscriber watches, the whole-host entry covering all objects in
                    // the aggregation tree.
                    if (changedHandles.Count > 0)
                    {
                        foreach (KeyValuePair<LocalObjectId, SubscriptionList> item in m_Subscriptions)
                        {
                            if (SubscriptionList.IsInterested(item.Value, MicroChangeTypes.LinkChanged))
                            {
                                if (item.Key == LocalObjectId.InvalidId)
                                {
                                    VisitHierarchy(LocalObjectId.HostId, (id, type) =>
                                    {
                                        AddChangedGlobalLinks(id, type, changedHandles, dataChanges);
                                    });
                                }
                                else
                                {
                                    // The object's type is resolved from the type ID carried in
                                    // its local ID, because AddChangedGlobalLinks needs its
                                    // relation list.
                                    TypeInfo type = m_Host.HostType.ResolveHostedOrHostTypeId(item.Key.TypeId);
                                    AddChangedGlobalLinks(item.Key, type, changedHandles, dataChanges);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when either the object's own subscription list or the whole-host list wants any of
        /// the given change flags; an entry that is absent for the object is passed straight to
        /// IsInterested.
        /// </summary>
        private bool IsAnyoneInterestedIn(LocalObjectId id, MicroChangeTypes changes)
        {
            return SubscriptionList.IsInterested(m_Subscriptions.GetValue(id), changes) ||
                SubscriptionList.IsInterested(m_Subscriptions.GetValue(LocalObjectId.InvalidId), changes);
        }

        /// <summary>
        /// Reads the object's existence entry from relation data; a null value is taken to mean the
        /// object is gone.
        /// </summary>
        private bool IsDeleted(LocalObjectId id)
        {
            string expando = Encoder.GetObjectExpando(id);
            return m_Host.ReadRelationData(expando) == null;
        }

        /// <summary>
        /// Notifies the given element of all contained children elements
        /// </summary>
        /// <param name="id">The element to notify</param>
        /// <param name="visitor">The visitor callback.</param>
        private void VisitHierarchy(LocalObjectId id, Action<LocalObjectId, TypeInfo> visitor)
        {
            // Pre-order depth-first walk: the visitor sees a parent before its children, and
            // recursion follows only Aggregation relations, so recursion depth equals aggregation
            // depth. Each link passes CheckAggregation before the walk descends into it.
            TypeInfo type = m_Host.HostType.ResolveHostedOrHostTypeId(id.TypeId);
            visitor(id, type);
            foreach (RelationInfo ri in type.Relations)
            {
                if (ri.Kind == MicroRelationKind.Aggregation)
                {
                    Links links = m_HostContext.ReadLinks(id, ri, false);
                    for (int i = 0; i < links.Count; ++i)
                    {
                        Link link = links.GetAt(i);
                        link.CheckAggregation();
                        VisitHierarchy(link.Id, visitor);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a link change for each Global relation of the object that holds at least one link
        /// to a changed host handle.
        /// </summary>
        private void AddChangedGlobalLinks(LocalObjectId id, TypeInfo type, HashSet<int> changedHandles, DataChanges dataChanges)
        {
            foreach (RelationInfo rel in type.Relations)
            {
                if (rel.Kind == MicroRelationKind.Global)
                {
                    Links links = m_HostContext.ReadLinks(id, rel, false);
                    for (int i = 0; i < links.Count; ++i)
                    {
                        // Handle 0 never matches; GetChangedHostHandles only produces values of 1
                        // or more.
                        int handle = links.GetAt(i).HostHandle;
                        if (handle != 0 && changedHandles.Contains(handle))
                        {
                            ObjectChanges lfChanges = dataChanges.CreateObjectChanges(m_Host, id);
                            lfChanges.AddChange(rel.Id);
                            // One matching link is enough to record the relation, so the rest of
                            // its links are skipped while the remaining relations are still
                            // checked.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects host handles from fixed-index link changes on the HostData.Hosts relation,
        /// reading them only when links or fixed-index positions changed.
        /// </summary>
        private static HashSet<int> GetChangedHostHandles(IObjectChanges hostChanges)
        {
            HashSet<int> changedHandles = new HashSet<int>();
            if (hostChanges.IsLinksChanged || hostChanges.IsFixedIndexLinksPositionChanged)
            {
                foreach (IFixedIndexLinkChange fil in hostChanges.GetChangedFixedIndexLinks())
                {
                    if (fil.Relation.Id == HostData.Hosts)
                    {
                        // A handle is the fixed index plus one, and both the old and the new
                        // position count, while negative indexes are skipped. For example, a host
                        // moved from index 2 to index 5 yields handles 3 and 6, and one newly
                        // added at index 0 with old index -1 yields only handle 1.
                        if (fil.OldFixedIndex >= 0)
                        {
                            changedHandles.Add(fil.OldFixedIndex + 1);
                        }

                        if (fil.FixedIndex >= 0)
                        {
                            changedHandles.Add(fil.FixedIndex + 1);
                        }
                    }
                }
            }

            return changedHandles;
        }
    }
}
