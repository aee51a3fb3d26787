/*
 * Keeps, for each device core object, a list of drive object IDs seen so far, so other code can
 * compare it with the device's current drive objects to detect deletions. IDs are added in
 * OnBusinessLogicCreated. Entries for deleted devices are pruned on each read in
 * GetLastKnownDriveObjectIDs, and RemoveDeletedDriveObjectsFromCache trims IDs. The list returned
 * is the cache's own instance, so a caller's changes to it change the cache.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Compatibility;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
   ///<summary>
   /// This class should never be loaded as singleton because of context utilization!
   ///</summary>
   internal class DriveObjectInfoCacher : AbstractDlcBase, IDriveObjectBusinessLogicHookWrapper, IDriveObjectInfoCacher
   {
      /// <summary>
      /// Keyed by device core object. An entry for a deleted device stays until the next
      /// GetLastKnownDriveObjectIDs call removes it.
      /// </summary>
      private readonly Dictionary<ICoreObject, List<ushort>> m_DriveObjectIDsPerDeviceCache = new Dictionary<ICoreObject, List<ushort>>();

      public void OnBusinessLogicCreated(ICoreObject driveObject)
      {
         // Null, deleted, online and Dcc-unsupported drive objects are ignored and never enter the
         // cache.
         if (driveObject == null || driveObject.IsDeleted || HwCoreObjHelper.IsOnline(driveObject) || !TiaDccCompatibleDeviceInfo.IsDccActuallySupported(driveObject, WorkingContext))
         {
            return;
         }
         var device = DccDeviceNavigation.GetDevice(driveObject, null);
         var lastKnownDriveObjectIDs = GetOrCreateCacheEntry(device);
         var driveObjectId = new UDriveObject(driveObject).DriveObjectId;

         if (!lastKnownDriveObjectIDs.Contains(driveObjectId))
         {
            lastKnownDriveObjectIDs.Add(driveObjectId); // because OnBusinessLogicCreated is called twice
         }
      }

      public List<ushort> GetLastKnownDriveObjectIDs(ICoreObject deviceCoreObject)
      {
         CleanUpCache();

         return GetOrCreateCacheEntry(deviceCoreObject);
      }

      public void RemoveDeletedDriveObjectsFromCache(ICoreObject deviceCoreObject, IList<ushort> deletedDriveObjectIDs)
      {
         // A device with no cache entry is ignored, and IDs that are not in its list are simply
         // skipped by List.Remove.
         if (m_DriveObjectIDsPerDeviceCache.TryGetValue(deviceCoreObject, out var cachedDOIDs))
         {
            foreach (var id in deletedDriveObjectIDs)
            {
               cachedDOIDs.Remove(id);
            }
         }
      }

      private void CleanUpCache()
      {
         if (m_DriveObjectIDsPerDeviceCache.Count == 0)
         {
            return;
         }

         var cachedDevices = m_DriveObjectIDsPerDeviceCache.Keys;

         // ToList takes a snapshot of the keys, so entries can be removed from the dictionary
         // inside the loop.
         foreach (var key in cachedDevices.Where((coreObj) => (coreObj.IsDeleted)).ToList())
         {
            m_DriveObjectIDsPerDeviceCache.Remove(key);
         }
      }

      private List<ushort> GetOrCreateCacheEntry(ICoreObject deviceCoreObject)
      {
         if (!m_DriveObjectIDsPerDeviceCache.TryGetValue(deviceCoreObject, out var lastKnownDriveObjectIDs))
         {
            lastKnownDriveObjectIDs = new List<ushort>();
            m_DriveObjectIDsPerDeviceCache.Add(deviceCoreObject, lastKnownDriveObjectIDs);
         }

         return lastKnownDriveObjectIDs;
      }
   }
}
