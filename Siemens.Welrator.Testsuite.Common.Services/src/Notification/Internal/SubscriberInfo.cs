using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Services.Notification.Internal
{
    /// <summary>
    /// Class to handle subscription and subscribrers
    /// </summary>
    internal class SubscriberInfo
    {
        /// <summary>
        /// List for the delegates and associated works to publish
        /// </summary>
        private readonly Dictionary<NotificationType, List<Subscription>> m_Subscriptions;

        /// <summary>
        /// Internal constructor to prevent instantiating outside the package
        /// </summary>
        internal SubscriberInfo()
        {
            // Keyed by operation. Broker keeps one SubscriberInfo per operation, so in that use
            // each instance holds a single key.
            m_Subscriptions = new Dictionary<NotificationType, List<Subscription>>();
        }

        /// <summary>
        /// Gets the subscription for the selected operation
        /// </summary>
        /// <param name="operation">Event type</param>
        /// <returns>List of subscription for the relevant publisher operation</returns>
        internal List<Subscription> Subscriptions(NotificationType operation)
        {
            // An unknown operation yields null, not an empty list. The live list is returned, so
            // changes made by the caller affect the stored subscriptions.
            if (!m_Subscriptions.ContainsKey(operation))
            {
                return null;
            }

            return m_Subscriptions[operation];
        }

        /// <summary>
        /// Notify subscriber about the subscription
        /// </summary>
        /// <param name="operation">Subscription for a publisher operation</param>
        /// <param name="handler">Mapped delegate</param>
        internal void AddSubscriber(NotificationType operation, NotificationHandler handler)
        {
            // Duplicates are allowed: every call adds a new Subscription.
            if (m_Subscriptions.ContainsKey(operation))
            {
                m_Subscriptions[operation].Add(new Subscription(handler));
            }
            else
            {
                m_Subscriptions.Add(operation, new List<Subscription>() { new Subscription(handler) });
            }
        }

        /// <summary>
        /// Notify subscriber about the unsubscription
        /// </summary>
        /// <param name="operation">Current subscription</param>
        /// <param name="handler">Mapped delegate</param>
        internal void RemoveSubscriber(NotificationType operation, NotificationHandler handler)
        {
            if (m_Subscriptions.ContainsKey(operation))
            {
                // Find matches by delegate equality and returns the first match only. If nothing
                // matches, it returns null and Remove(null) changes nothing. An emptied list stays
                // in the dictionary.
                m_Subscriptions[operation].Remove(m_Subscriptions[operation].Find(x => x.InnerAction == handler));
            }
        }
    }
}
