// Defines the types InstanceSubscription.
namespace Siemens.Automation.MicroFrame
{
    using System.Collections.Generic;
    using System.Globalization;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Notification;

    /// <summary>
    /// Instance subscription implementation
    /// </summary>
    internal sealed class InstanceSubscription : Subscription
    {
        /// <summary>
        /// The global IDs
        /// </summary>
        private readonly GlobalRef[] m_Ids;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceSubscription"/> class.
        /// </summary>
        /// <param name="notificationType">Type of the notification.</param>
        /// <param name="changesOfInterest">The changes of interest.</param>
        /// <param name="handler">The event handler.</param>
        /// <param name="ids">The instance IDs.</param>
        public InstanceSubscription(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, MicroNotificationHandler handler, GlobalRef[] ids)
            : base(notificationType, changesOfInterest, handler)
        {
            // Stored without copying; an entry whose local ID is InvalidId covers every object on
            // that host.
            m_Ids = ids;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0}(Count={1})", GetType().Name, m_Ids.Length.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Activates this subscription within the given live pool.
        /// </summary>
        /// <param name="livePool">The live pool.</param>
        public override void Activate(LivePool livePool)
        {
            int index = LivePool.GetNotificationIndex(m_NotificationType);
            bool created = false;
            foreach (GlobalRef cid in m_Ids)
            {
                // ensure that the host is live
                LiveHost lh = livePool.UseLiveHost(cid.Host);

                // Uses |= rather than ||, so every ID is registered even after one reports a
                // change.
                created |= lh.AddSubscription(index, cid.LocalId, this);
            }

            // if any instance is created switch the notification to instance notification mode
            if (created)
            {
                // Switched once per activation, after all IDs are registered.
                livePool.SwitchInstanceNotification(index);
            }
        }

        /// <summary>
        /// Deactivates this the subscription for the given live pool.
        /// </summary>
        /// <param name="livePool">The live pool.</param>
        public override void Deactivate(LivePool livePool)
        {
            int index = LivePool.GetNotificationIndex(m_NotificationType);
            bool created = false;
            foreach (GlobalRef cid in m_Ids)
            {
                LiveHost lh = livePool.GetLiveHost(cid.Host);
                if (lh != null)
                {
                    // Evaluated for every ID, and each host found is released right after its
                    // subscription is removed.
                    created |= lh.RemoveSubscription(index, cid.LocalId, this);

                    // release the host
                    livePool.ReleaseLiveHost(lh.Host.CoreObject);
                }
            }

            // if any instance subscription has changed, switch the instance notification
            if (created)
            {
                livePool.SwitchInstanceNotification(index);
            }
        }

        /// <summary>
        /// Gets all objects that have been changed while being subscribed to.
        /// </summary>
        /// <param name="dataChanges">The data changes.</param>
        /// <returns>
        /// A collection of all changed objects.
        /// </returns>
        public override IEnumerable<IMicroObject> GetChangedObjects(DataChanges dataChanges)
        {
            // An object can be yielded more than once when m_Ids repeats an ID or holds both a
            // whole-host entry and one of that host's instances.
            foreach (GlobalRef id in m_Ids)
            {
                if (id.LocalId == LocalObjectId.InvalidId)
                {
                    // add all objects matching the host
                    foreach (KeyValuePair<GlobalRef, ObjectChanges> item in dataChanges.GetChangedObjects())
                    {
                        // we need to test for cross host queries, as some hosts don't have a global ID, but adopt the ID of its 'owner'
                        if (ReferenceEquals(id.Host, item.Key.Host) && (item.Value.Summary & ChangesOfInterest) != 0)
                        {
                            // A new MicroObject is created for each result.
                            yield return new MicroObject(item.Value.Host, item.Key.LocalId);
                        }
                    }
                }
                else
                {
                    // Only objects with an entry whose summary meets the interest mask are
                    // returned.
                    ObjectChanges changes = dataChanges.GetObjectChanges(id);
                    if (changes != null && (changes.Summary & ChangesOfInterest) != 0)
                    {
                        yield return new MicroObject(changes.Host, id.LocalId);
                    }
                }
            }
        }
    }
}
