namespace Siemens.Welrator.Testsuite.Common.Services.Notification.Internal
{
    /// <summary>
    /// Broker interface to implement publish and subscription features
    /// </summary>
    public interface IBroker
    {
        /// <summary>
        /// Publish to the broker to publish the information to all subscribers
        /// </summary>
        /// <param name="args">Information to be published</param>
        /// <param name="operation">subscription to be notified</param>
        void Publish(NotificationArgs args, NotificationType operation);

        /// <summary>
        /// Subscribe and get registered in the broker
        /// </summary>
        /// <param name="handler">Name of the function to be performed when event is notified</param>
        /// <param name="operation">Operations of the for subscribe</param>
        void Subscribe(NotificationHandler handler, NotificationType operation);

        /// <summary>
        /// Notify broker to let them know to unsubscribe from broker
        /// </summary>
        /// <param name="operation">Unsubscribe</param>
        /// <param name="handler">Function to perform when unsubscribing</param>
        void Unsubscribe(NotificationType operation, NotificationHandler handler);
    }

    /// <summary>
    /// Events and information to be notified to subscribers
    /// </summary>
    /// <param name="operation">Operation to be performed to inform the subscribers</param>
    /// <param name="args">Arguments for the notification subscribers</param>
    public delegate void NotificationHandler(NotificationType operation, NotificationArgs args);
}
