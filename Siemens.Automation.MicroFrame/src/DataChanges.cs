// Defines the types DataChanges.
namespace Siemens.Automation.MicroFrame
{
    using System.Collections.Generic;
    using Siemens.Automation.Basics.Collections.Generic;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// Data changes element implementation
    /// </summary>
    internal sealed class DataChanges : IMicroDataChanges
    {
        /// <summary>
        /// One entry per changed object, keyed by its global ref; entries are created on demand and
        /// never removed here.
        /// </summary>
        private readonly PEDictionary<GlobalRef, ObjectChanges> m_ObjectChanges;

        public DataChanges()
        {
            m_ObjectChanges = new PEDictionary<GlobalRef, ObjectChanges>();
        }

        /// <summary>
        /// Gets a value indicating whether this instance has changes.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has changes; otherwise, <c>false</c>.
        /// </value>
        public bool HasChanges => m_ObjectChanges.Count > 0;

        /// <summary>
        /// Gets all changed objects.
        /// </summary>
        /// <returns>
        /// A collection of all changed objects.
        /// </returns>
        public IEnumerable<KeyValuePair<GlobalRef, ObjectChanges>> GetChangedObjects()
        {
            // Returns the dictionary itself rather than a snapshot.
            return m_ObjectChanges;
        }

        /// <summary>
        /// Gets the object changes.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <returns>
        /// Object changes for the given global object ID.
        /// </returns>
        public ObjectChanges GetObjectChanges(GlobalRef id)
        {
            return m_ObjectChanges.GetValue(id);
        }

        /// <summary>
        /// Creates the object changes. If the ObjectChanges object already exists
        /// the existing one is returned
        /// </summary>
        /// <param name="host">the micro host</param>
        /// <param name="id">The local object ID.</param>
        /// <returns>
        /// Object change element for the given global object ID.
        /// </returns>
        public ObjectChanges CreateObjectChanges(Host host, LocalObjectId id)
        {
            // The key pairs the host's core object with the local ID; GetObjectChanges finds this
            // entry only through a GlobalRef built the same way.
            GlobalRef globalId = new GlobalRef(host.CoreObject, id);
            ObjectChanges changes = m_ObjectChanges.GetValue(globalId);
            // Get-or-create, so several changes to one object within a pass accumulate in a single
            // ObjectChanges.
            if (changes == null)
            {
                // The object type comes from the type part of the local ID.
                changes = new ObjectChanges(host, id.TypeId);
                m_ObjectChanges.Add(globalId, changes);
            }

            return changes;
        }

        /// <summary>
        /// Gets all objects that have been changed while being subscribed to by the given notification.
        /// </summary>
        /// <param name="notificationId">The notification ID.</param>
        /// <returns>
        /// A collection of all changed objects.
        /// </returns>
        /// <exception cref="System.ArgumentException">Invalid notification ID</exception>
        IEnumerable<IMicroObject> IMicroDataChanges.GetChangedObjects(MicroNotificationId notificationId)
        {
            // A notification ID without a subscription is rejected with ArgumentException.
            if (notificationId.Subscription == null)
            {
                throw new System.ArgumentException("Invalid notification ID");
            }

            return notificationId.Subscription.GetChangedObjects(this);
        }

        /// <summary>
        /// Gets all changes for the given object.
        /// </summary>
        /// <param name="microObject">The object.</param>
        /// <returns><c>null</c> if there are no changes for the given object.</returns>
        IMicroObjectChanges IMicroDataChanges.GetObjectChanges(IMicroObject microObject)
        {
            // A null object throws; an object without changes gives null.
            MicroObject element = microObject.ToImplNonNull("microObject");
            return m_ObjectChanges.GetValue(element.GlobalRef);
        }
    }
}
