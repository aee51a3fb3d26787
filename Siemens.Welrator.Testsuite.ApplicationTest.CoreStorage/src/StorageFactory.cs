using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using System.Collections.Generic;
using System;

namespace Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage
{
    /// <summary>
    /// Holds at most one storage access per instance id. The map is static, so an entry stays until
    /// Dispose removes it, and all sessions in the process share it.
    /// </summary>
    internal class StorageFactory
    {
        private static Dictionary<string, IStorageAccess> DataSources = new Dictionary<string, IStorageAccess>();

        /// <summary>
        /// This method is used to get the storage data for each test case scenario.
        /// IStorageAccess implementation created with the given instanceId will be returned.
        /// If the DataSources dictionary already contains the IStorageAccess implementation,
        /// same will be returned.
        /// </summary>
        /// <param name="instanceId"> Test Case instance id of TestSuite data </param>
        internal static IStorageAccess DataSource(string instanceId)
        {
            // An empty id is rejected like a null one. Both throw ArgumentNullException.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException(nameof(instanceId));
            }

            // The first request for an id creates and registers a StorageAccess. Every later call
            // for that id returns the same instance.
            if (!DataSources.ContainsKey(instanceId))
            {
                return CreateDataAccess(instanceId);
            }
            return DataSources[instanceId];
        }

        /// <summary>
        /// This method is used to set the storage data access data for each test session.
        /// </summary>
        /// <param name="instanceId"> Test Case instance id of TestSuite data </param>
        internal static void SetStorageAccess(IStorageAccess storageAccess, string instanceId, string setByAssemblyName)
        {
            // The CoreStorage assembly itself may not register a data source. Only other
            // assemblies can add or replace one.
            if(setByAssemblyName == "Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage")
            {
                throw new ArgumentException("Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage can't set data-source");
            }
            if (!DataSources.ContainsKey(instanceId))
            {
                DataSources.Add(instanceId, storageAccess);
                return;
            }

            DataSources[instanceId] = storageAccess;
        }

        /// <summary>
        /// This method is used to dispose the data access for each test session.
        /// </summary>
        /// <param name="instanceId"> Test Case instance id of TestSuite data </param>
        internal static void Dispose(string instanceId)
        {
            if (instanceId == null)
            {
                throw new ArgumentNullException(nameof(instanceId));
            }

            if(!DataSources.ContainsKey(instanceId))
            {
                return;
            }
            // The entry is removed before disposing. A Dispose that throws then cannot leave a
            // disposed access in the map.
            var item = DataSources[instanceId];
            // Only StorageAccess instances are disposed. Other IStorageAccess implementations
            // registered through SetStorageAccess are just removed.
            DataSources.Remove(instanceId);
            (item as StorageAccess)?.Dispose();
        }

        /// <summary>
        /// This method is used to create the data access for each test session.
        /// </summary>
        /// <param name="instanceId">Test suite instance id, used to identify the data access for each test session</param>
        /// <returns>StorageAccess</returns>
        private static IStorageAccess CreateDataAccess(string instanceId)
        {
            // The caller must make sure the id is absent. Dictionary.Add throws on a duplicate
            // key.
            var storageAccess = new StorageAccess(instanceId);
            DataSources.Add(instanceId, storageAccess);
            return storageAccess;
        }
    }
}
