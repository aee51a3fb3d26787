using System;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Unique ID of a notification subscription.
    /// </summary>
    public readonly struct MicroNotificationId : IEquatable<MicroNotificationId>
    {
        /// <summary>
        /// Obtains the textual representation of the ID.
        /// </summary>
        /// <returns>The ID as a string.</returns>
        public override string ToString()
        {
            // Without a subscription the type name is printed, so InvalidId shows as
            // "MicroNotificationId".
            return m_Subscription?.ToString() ?? GetType().Name;
        }

        /// <summary>
        /// Checks whether this ID is equal to the specified object.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the obj is a <see cref="MicroNotificationId"/> that is equal to this instance;
        /// <c>false</c> if it is not.</returns>
        public override bool Equals(object obj)
        {
            return obj is MicroNotificationId && this == (MicroNotificationId)obj;
        }

        /// <summary>
        /// Obtains an integer hash code for this instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // A null subscription hashes to 0, which is consistent with all such IDs comparing
            // equal.
            return m_Subscription?.GetHashCode() ?? 0;
        }

        #region Internal

        /// <summary>
        /// The invalid notification ID.
        /// </summary>
        public static MicroNotificationId InvalidId { get { return new MicroNotificationId(); } }

        /// <summary>
        /// Passing null yields an ID equal to InvalidId.
        /// </summary>
        internal MicroNotificationId(Subscription subscription)
        {
            m_Subscription = subscription;
        }

        internal Subscription Subscription
        {
            get { return m_Subscription; }
        }

        #endregion

        #region Operator Overloading

        /// <summary>
        /// Returns whether two instances are the same.
        /// </summary>
        /// <param name="left">The left instance.</param>
        /// <param name="right">The right instance.</param>
        /// <returns><c>true</c> if the instances are the same, otherwise <c>false</c>.</returns>
        public static bool operator ==(MicroNotificationId left, MicroNotificationId right)
        {
            // The object casts force reference comparison and bypass any == on Subscription. Two
            // IDs are equal only when they wrap the same instance, or when both wrap null.
            return (object)left.m_Subscription == (object)right.m_Subscription;
        }

        /// <summary>
        /// Returns whether two instances are different.
        /// </summary>
        /// <param name="left">The left instance.</param>
        /// <param name="right">The right instance.</param>
        /// <returns><c>true</c> if the instances differ, otherwise <c>false</c>.</returns>
        public static bool operator !=(MicroNotificationId left, MicroNotificationId right)
        {
            return (object)left.m_Subscription != (object)right.m_Subscription;
        }

        #endregion

        #region IEquatable<MicroNotificationId>

        public bool Equals(MicroNotificationId other)
        {
            return this == other;
        }

        #endregion

        #region Private

        /// <summary>
        /// Null for default(MicroNotificationId) and InvalidId.
        /// </summary>
        private readonly Subscription m_Subscription;

        #endregion
    }
}
