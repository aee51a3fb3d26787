/*
 * Manages one host's link collections and notification subscriptions within the live pool. It
 * holds three per-index subscription dictionaries and a dictionary of collection masters keyed by
 * relation expando. Creating the first collection subscribes to model-change and library-data
 * notifications for the host, and removing the last one unsubscribes and releases the live host
 * from the pool. On a relevant notification outside low-level operations it refreshes masters
 * inside a live pool operation: all of them when the host is created, deleted or its relation data
 * changed, and only global-link masters when just its hosted-host links changed.
 */
using Siemens.Automation;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.Basics;

namespace Siemens.Automation.MicroFrame
{
    //--------------------------------------------------------------------------------
    // LiveHost
    //--------------------------------------------------------------------------------
    internal sealed class LiveHost : HostContext
    {
        //----------------------------------------------------------------------------
        // Internals
        //----------------------------------------------------------------------------
        private readonly PEDictionary<LocalObjectId, SubscriptionList>[] m_Subscriptions;

        private PEDictionary<string, LinkCollectionMaster> m_Collections;

        private NotificationId m_WriteNotificationId;

        private NotificationId m_UpdateBLNotificationId;

        //----------------------------------------------------------------------------
        // Constructor/Disposal
        //----------------------------------------------------------------------------
        public LiveHost(Host host) : base(host)
        {
            // Three slots, one per notification index; each stays null until something is added to
            // it.
            m_Subscriptions = new PEDictionary<LocalObjectId, SubscriptionList>[3];
        }

        public override void Dispose()
        {
            try
            {
                // Unsubscribing sits in try so that base disposal runs even if unsubscribing
                // throws.
                DisableNotification();
            }
            finally
            {
                base.Dispose();
            }
        }
        //----------------------------------------------------------------------------
        // IsActive
        //----------------------------------------------------------------------------
        public bool IsActive
        {  // This instance is subject to garbage collection ?
            get
            {
                // An existing collection dictionary, or any non-null subscription slot, counts as
                // active.
                if (m_Collections != null)
                {
                    return true;
                }
                foreach (PEDictionary<LocalObjectId, SubscriptionList> subscriptions in m_Subscriptions)
                {
                    if (subscriptions != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        //----------------------------------------------------------------------------
        // AddSubscription / RemoveSubscription
        //----------------------------------------------------------------------------
        public bool AddSubscription(int notificationIndex, LocalObjectId id, Subscription subscription)
        {
            // Emptiness is read before adding, so the result is true exactly when the index had no
            // subscriptions before this call.
            bool empty = SubscriptionList.IsEmpty(m_Subscriptions[notificationIndex]);
            SubscriptionList.AddSubscription(ref m_Subscriptions[notificationIndex], id, subscription);
            return empty;
        }

        public bool RemoveSubscription(int notificationIndex, LocalObjectId id, Subscription subscription)
        {
            // True only when the subscription was actually removed and the index is empty
            // afterwards.
            return SubscriptionList.RemoveSubscription(ref m_Subscriptions[notificationIndex], id, subscription) &&
                    SubscriptionList.IsEmpty(m_Subscriptions[notificationIndex]);
        }

        //----------------------------------------------------------------------------
        // GetSubscriptions
        //----------------------------------------------------------------------------
        public PEDictionary<LocalObjectId, SubscriptionList> GetSubscriptions(int notificationIndex)
        {
            return m_Subscriptions[notificationIndex];
        }

        //----------------------------------------------------------------------------
        // CreateLinkCollection
        //----------------------------------------------------------------------------
        public LinkCollection CreateLinkCollection(MicroObject sourceObject, RelationInfo relation)
        {
            // Notification subscription starts lazily together with the dictionary, on the first
            // collection.
            if (m_Collections == null)
            {
                m_Collections = new PEDictionary<string, LinkCollectionMaster>();
                EnableNotification();
            }

            string expando = Encoder.GetRelationExpando(sourceObject.LocalId, relation.Id);
            // One master per source object and relation: two calls for the same pair yield two
            // views sharing one master whose Count is 2.
            LinkCollectionMaster master = m_Collections.GetValue(expando);
            if (master == null)
            {
                master = new LinkCollectionMaster(this, sourceObject, relation, expando);
                m_Collections.Add(expando, master);
            }
            // Each creation rereads the links without queuing events but raises the version, so
            // enumerators already running over sibling views throw at their next step.
            master.Refresh(false);

            // Create a copy-view
            LinkCollection collection = new LinkCollection(master);
            master.Add(collection);

            return collection;
        }

        //----------------------------------------------------------------------------
        // RemoveLinkCollection
        //----------------------------------------------------------------------------
        public void RemoveLinkCollection(LinkCollectionMaster master, LinkCollection collection)
        {
            // A view that is not registered makes Remove return false and skips all cleanup.
            // Otherwise the last view removes its master, and the last master ends notifications,
            // drops the dictionary and releases this live host from the pool.
            if (master.Remove(collection))
            {
                if (master.Count == 0)
                { // Last collection removed
                    m_Collections.Remove(master.Links.Expando);
                    if (m_Collections.Count == 0)
                    {
                        DisableNotification();
                        m_Collections = null;
                        LivePool.ReleaseLiveHost(m_Host.CoreObject);
                    }
                }
            }
        }

        //----------------------------------------------------------------------------
        // GetLinkCollectionMaster
        //----------------------------------------------------------------------------
        public LinkCollectionMaster GetLinkCollectionMaster(string expando)
        {
            return m_Collections.GetValue(expando);
        }

        //----------------------------------------------------------------------------
        // EnableNotification
        //----------------------------------------------------------------------------
        private void EnableNotification()
        {
            INotificationService notificationService = LivePool.GetNotificationService();
            if (notificationService != null)
            {
                // Both subscriptions target this host's core object and route into the same
                // handler; without a notification service nothing is subscribed.
                m_WriteNotificationId = notificationService.SubscribeNotification(
                    NotificationType.ModelChanged, ModelChangeTypes.Write | ModelChangeTypes.Link, m_Host.CoreObject,
                    delegate (NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
                    {
                        OnNotification(notificationType, modelChangeTypes, modelChanges);
                    });
                m_UpdateBLNotificationId = notificationService.SubscribeNotification(
                    NotificationType.AmlDataChanged, (ModelChangeTypes)(AmlDataChangeTypes.BasicData |
                        AmlDataChangeTypes.DeletedInBasicLibraryObjects | 
                        AmlDataChangeTypes.ChildLinks | 
                        AmlDataChangeTypes.Link), m_Host.CoreObject,
                    delegate (NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
                    {
                        OnNotification(notificationType, modelChangeTypes, modelChanges);
                    });
            }
        }

        //----------------------------------------------------------------------------
        // DisableNotification
        //----------------------------------------------------------------------------
        private void DisableNotification()
        {
            INotificationService notificationService = LivePool.GetNotificationService();
            if (notificationService != null)
            {
                // Each id is reset after unsubscribing, so a later call, for example from Dispose
                // after the last collection was removed, does not unsubscribe it twice.
                if (m_WriteNotificationId != NotificationId.InvalidId)
                {
                    notificationService.UnsubscribeNotification(m_WriteNotificationId);
                    m_WriteNotificationId = NotificationId.InvalidId;
                }

                if (m_UpdateBLNotificationId != NotificationId.InvalidId)
                {
                    notificationService.UnsubscribeNotification(m_UpdateBLNotificationId);
                    m_UpdateBLNotificationId = NotificationId.InvalidId;
                }
            }
        }

        //----------------------------------------------------------------------------
        // OnNotification
        //----------------------------------------------------------------------------
        private void OnNotification(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Ignore changes during operations (manually handled)
            if (LivePool.InLowLevelOperation)
            {
                return;
            }

            // Only changes recorded for this host's core object are considered.
            IObjectChanges hostChanges = modelChanges.GetObjectChanges(m_Host.CoreObject.Id);
            if (hostChanges != null)
            {
                // Refresh(true) queues masters with listeners with the live pool while this
                // operation is open, and the operation is committed afterwards.
                using (LivePool.Operation operation = new(LivePool))
                {
                    // Link data or hosted host id changed ?
                    if (hostChanges.IsCreated || hostChanges.IsDeleted || HasLinkDataChanged(hostChanges))
                    {
                        // Relinking or link deletion possible
                        RefreshCollections(false);
                    }
                    else if (HasLinkedHostChanged(hostChanges))
                    {
                        // Possibly only hosted objects changed => Refresh all global links (with host changes propagated)
                        RefreshCollections(true);
                    }
                    operation.Commit();
                }
            }
        }

        private bool HasLinkDataChanged(IObjectChanges hostChanges)
        {
            if (hostChanges.IsAttributesChanged)
            {
                foreach (IAttributeChange attributeChange in hostChanges.GetChangedAttributes())
                {
                    // Link data counts as changed when the changed attribute set is the host's
                    // relation data set.
                    if (attributeChange.AttributeSetInfo.Id == m_Host.Meta.RelationDataInfo.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool HasLinkedHostChanged(IObjectChanges hostChanges)
        {
            // Only fixed-index link changes on the hosts relation count as a linked-host change.
            if (hostChanges.IsLinksChanged || hostChanges.IsFixedIndexLinksPositionChanged)
            {
                foreach (IFixedIndexLinkChange linkChange in hostChanges.GetChangedFixedIndexLinks())
                {
                    if (linkChange.Relation.Id == HostData.Hosts)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private void RefreshCollections(bool globalLinksOnly)
        {
            if (m_Collections != null)
            {
                foreach (LinkCollectionMaster master in m_Collections.Values)
                {
                    // With globalLinksOnly set, masters of local relations are skipped; every
                    // master that is refreshed may queue events.
                    if (!globalLinksOnly || !master.Relation.IsLocal)
                    {
                        master.Refresh(true);
                    }
                }
            }
        }
    }
}
