namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using System.Collections.Generic;

    using Siemens.Automation.ObjectFrame;

    /// <summary>
    ///   Handle a cache of drive object infos such as drive object IDs.
    /// </summary>
    internal interface IDriveObjectInfoCacher
    {
        /// <summary>
        /// Returns cached drive object Ids on given device object
        /// </summary>
        /// <param name="deviceCoreObject">device which holds the drive objects</param>
        /// <returns>Drive object Ids from the device</returns>
        List<ushort> GetLastKnownDriveObjectIDs(ICoreObject deviceCoreObject);

        /// <summary>
        /// Use this interface to inform the chache about deleted drive objects
        /// </summary>
        /// <param name="deviceCoreObject">device from where the drive objects are deleted</param>
        /// <param name="deletedDriveObjectIDs">drive objects which are deleted</param>
        void RemoveDeletedDriveObjectsFromCache(ICoreObject deviceCoreObject, IList<ushort> deletedDriveObjectIDs);
    }
}
