using System.Collections.Generic;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides information about data changes.
    /// </summary>
    public interface IMicroDataChanges
    {
        /// <summary>
        /// Gets all changed objects.
        /// </summary>
        IEnumerable<IMicroObject> GetChangedObjects(MicroNotificationId notificationId);

        /// <summary>
        /// Gets the changes for the specified object.
        /// </summary>
        IMicroObjectChanges GetObjectChanges(IMicroObject microObject);
    }
}
