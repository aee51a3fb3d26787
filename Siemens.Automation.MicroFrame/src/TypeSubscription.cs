// Defines the types TypeSubscription.
namespace Siemens.Automation.MicroFrame
{
    using System.Collections.Generic;
    using System.Globalization;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Notification;

    /// <summary>
    /// Type subscription implementation
    /// </summary>
    internal sealed class TypeSubscription : Subscription
    {
        /// <summary>
        /// The type IDs
        /// </summary>
        private readonly TypeId[] m_TypeIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeSubscription"/> class.
        /// </summary>
        /// <param name="notificationType">Type of the notification.</param>
        /// <param name="changesOfInterest">The changes of interest.</param>
        /// <param name="handler">The event handler.</param>
        /// <param name="typeIds">The type IDs.</param>
        public TypeSubscription(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, MicroNotificationHandler handler, TypeId[] typeIds)
            : base(notificationType, changesOfInterest, handler)
        {
            // Stored without copying; Activate and Deactivate must see the same array to add and
            // remove the same types.
            m_TypeIds = typeIds;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0}(Count={1})", GetType().Name, m_TypeIds.Length.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Activates this subscription within the given live pool.
        /// </summary>
        /// <param name="livePool">The live pool.</param>
        public override void Activate(LivePool livePool)
        {
            // Types are registered on the pool itself, so no live host is used or released.
            int index = LivePool.GetNotificationIndex(m_NotificationType);
            bool created = false;
            foreach (TypeId tid in m_TypeIds)
            {
                // Uses |= rather than ||, so every type is registered even after one reports a
                // change.
                created |= livePool.AddSubscription(index, tid, this);
            }

            // if any type is added to the group, switch the notification on host
            if (created)
            {
                livePool.SwitchTypeNotification(index);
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
            foreach (TypeId tid in m_TypeIds)
            {
                // Every type is removed; the switch below happens only if at least one removal
                // changed the pool.
                created |= livePool.RemoveSubscription(index, tid, this);
            }

            // if the type group has changed, switch the notification on host
            if (created)
            {
                livePool.SwitchTypeNotification(index);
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
            foreach (KeyValuePair<GlobalRef, ObjectChanges> item in dataChanges.GetChangedObjects())
            {
                ObjectChanges changes = item.Value;
                // The interest mask is checked before the linear type search.
                if ((changes.Summary & ChangesOfInterest) != 0)
                {
                    // The type tested is that of the host object, not of the changed object, so
                    // every changed object of a matching host is reported.
                    if (System.Array.IndexOf(m_TypeIds, item.Key.Host.GetObjectType().Id) >= 0)
                    {
                        yield return new MicroObject(changes.Host, item.Key.LocalId);
                    }
                }
            }
        }
    }
}
