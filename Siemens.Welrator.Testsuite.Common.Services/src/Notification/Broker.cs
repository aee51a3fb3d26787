using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;

namespace Siemens.Welrator.Testsuite.Common.Services.Notification
{
    /// <summary>
    /// Broker class to manager subscriptions and publishing of events
    /// </summary>
    public class Broker : IBroker
    {
        #region Variables
        /// <summary>
        /// Dictionary of broker instances per instance context id
        /// </summary>
        private static Dictionary<string, IBroker> m_InstanceCollection = new Dictionary<string, IBroker>();

        /// <summary>
        /// Subscriber information
        /// </summary>
        private readonly Dictionary<NotificationType, SubscriberInfo> m_Subscriber;
        #endregion Variables

        #region Constructs
        /// <summary>
        /// Private constructor
        /// </summary>
        private Broker()
        {
            m_Subscriber = new Dictionary<NotificationType, SubscriberInfo>();
        }
        #endregion Constructs

        #region IBroker members

        /// <summary>
        /// Publish events and information to all the subscription of publisher operation
        /// </summary>
        /// <param name="args">Information for subscriptions to use</param>
        /// <param name="operation">Subscriptions to send events</param>
        public void Publish(NotificationArgs args, NotificationType operation)
        {
            // Publishing an operation that nobody subscribed to does nothing.
            if (!m_Subscriber.TryGetValue(operation, out SubscriberInfo subscriberInfo))
            {
                return;
            }

            // Subscriptions returns null rather than an empty list when there is no list for this
            // operation.
            if ((subscriberInfo?.Subscriptions(operation)) is null)
            {
                return;
            }

            // Handlers run synchronously on the caller's thread, in subscription order. A handler
            // must not subscribe or unsubscribe for the same operation while it runs, because that
            // changes the list being enumerated.
            foreach (Subscription subscription in subscriberInfo.Subscriptions(operation))
            {
                subscription?.Publish(args, operation);
            }
        }

        /// <summary>
        /// Update to Broker to let them know to subscription to publisher
        /// </summary>
        /// <param name="handler">Delegate for an operation</param>
        /// <param name="operation">Subscribe to a publisher operation</param>
        public void Subscribe(NotificationHandler handler, NotificationType operation)
        {
            // Null handlers are ignored rather than rejected.
            if (handler is null)
            {
                return;
            }

            // Each operation gets one SubscriberInfo, created on its first subscription.
            // Subscribing the same handler twice makes it run twice per publish.
            if (!m_Subscriber.TryGetValue(operation, out SubscriberInfo subscriberInfo))
            {
                subscriberInfo = new SubscriberInfo();
                m_Subscriber.Add(operation, subscriberInfo);
            }

            subscriberInfo.AddSubscriber(operation, handler);
        }

        /// <summary>
        /// Notify Broker to let them know about unsubscription from the publisher
        /// </summary>
        /// <param name="operation">Broker operation</param>
        /// <param name="handler">Delegate for an operation</param>
        public void Unsubscribe(NotificationType operation, NotificationHandler handler)
        {
            if (handler is null)
            {
                return;
            }

            // The operation must have been subscribed before. An unknown operation throws
            // KeyNotFoundException from the indexer.
            m_Subscriber[operation].RemoveSubscriber(operation, handler);
        }

        #endregion

        /// <summary>
        /// Return the active single instance for the provided instance context id.
        /// </summary>
        /// <param name="instanceContextId">An instance context id of current context and all other using the signalr connection</param>
        /// <returns> instance of the Broker</returns>
        public static IBroker GetActiveInstance(string instanceContextId)
        {
            // The static registry is used without locking, so callers must serialize access. Each
            // distinct context id gets its own broker with separate subscriptions.
            if (m_InstanceCollection.ContainsKey(instanceContextId) == false)
            {
                Broker broker = new Broker();
                m_InstanceCollection.Add(instanceContextId, broker);
            }
            return m_InstanceCollection[instanceContextId];
        }

        /// <summary>
        /// Disposes the earlier referenced singlton broker instance.
        /// </summary>
        /// <param name="instanceContextId">A combined key of instance context and RENDERER pane id.</param>
        public static void DisposeActiveInstance(string instanceContextId)
        {
            // Only the registry entry is dropped. Holders of the old broker keep it, and the next
            // GetActiveInstance for this id creates a new empty broker.
            if (m_InstanceCollection.ContainsKey(instanceContextId))
            {
                m_InstanceCollection.Remove(instanceContextId);
            }
        }
    }
}
