// Defines the Subscription class
namespace Siemens.Automation.MicroFrame
{
    using System.Collections.Generic;

    /// <summary>
    /// A base class for subscription implementations
    /// </summary>
    internal abstract class Subscription
    {
        /// <summary>
        /// The notification type
        /// </summary>
        protected readonly MicroNotificationType m_NotificationType;

        /// <summary>
        /// The changes of interest
        /// </summary>
        protected readonly MicroChangeTypes m_ChangesOfInterest;

        /// <summary>
        /// The notification handler
        /// </summary>
        protected readonly MicroNotificationHandler m_Handler;

        /// <summary>
        /// Initializes a new instance of the <see cref="Subscription"/> class.
        /// </summary>
        /// <param name="notificationType">Type of the notification.</param>
        /// <param name="changesOfInterest">The changes of interest.</param>
        /// <param name="handler">The event handler.</param>
        protected Subscription(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, MicroNotificationHandler handler)
        {
            // The subclass registers this instance in the live pool; the base keeps the
            // notification type, interest mask and handler.
            m_NotificationType = notificationType;
            m_ChangesOfInterest = changesOfInterest;
            m_Handler = handler;
        }

        /// <summary>
        /// Gets the changes of interest.
        /// </summary>
        /// <value>
        /// The changes of interest.
        /// </value>
        public MicroChangeTypes ChangesOfInterest => m_ChangesOfInterest;

        /// <summary>
        /// Activates this subscription within the given live pool.
        /// </summary>
        /// <param name="livePool">The live pool.</param>
        public abstract void Activate(LivePool livePool);

        /// <summary>
        /// Deactivates this the subscription for the given live pool.
        /// </summary>
        /// <param name="livePool">The live pool.</param>
        public abstract void Deactivate(LivePool livePool);

        /// <summary>
        /// Gets all objects that have been changed while being subscribed to by this instance.
        /// </summary>
        /// <param name="dataChanges">The data changes.</param>
        /// <returns>
        /// A collection of all changed objects.
        /// </returns>
        public abstract IEnumerable<IMicroObject> GetChangedObjects(DataChanges dataChanges);

        /// <summary>
        /// Calls the event handler.
        /// </summary>
        /// <param name="dataChanges">The data changes.</param>
        public void CallHandler(DataChanges dataChanges)
        {
            // The handler receives every collected change, not only this subscription's objects;
            // GetChangedObjects selects those.
            m_Handler.Invoke(m_NotificationType, dataChanges);
        }
    }
}
