namespace Siemens.Welrator.Testsuite.Common.Services.Notification.Internal
{
    /// <summary>
    /// Internal subscription class to handle background works
    /// </summary>
    internal class Subscription
    {
        /// <summary>
        /// Gets the inner work which need to be executed
        /// </summary>
        internal NotificationHandler InnerAction { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Subscription" /> class.
        /// </summary>
        /// <param name="handler">Event to be triggered in subscriber to perform the publish operation</param>
        internal Subscription(NotificationHandler handler)
        {
            // The handler may be null; Publish then does nothing.
            InnerAction = handler;
        }

        /// <summary>
        /// Publishes to subscribers who have registered with the current publish operation
        /// </summary>
        /// <param name="args">Arguments for the notification</param>
        /// <param name="operation">Operation to be performed to inform the subscribers</param>
        internal void Publish(NotificationArgs args, NotificationType operation)
        {
            // The delegate takes the operation first, then the args. An exception from the handler
            // propagates to Broker.Publish and skips the remaining handlers.
            InnerAction?.Invoke(operation, args);
        }
    }
}
