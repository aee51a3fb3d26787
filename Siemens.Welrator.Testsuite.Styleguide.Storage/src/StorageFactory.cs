using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Storage.CoreObjectStorage;
using System;
using System.Collections.Generic;
namespace Siemens.Welrator.Testsuite.Styleguide.Storage
{
    /// <summary>
    /// Keeps one data source per project instance id. The dictionary is static, so every caller in
    /// the process shares the same sources.
    /// </summary>
    internal class StorageFactory
    {
        /// <summary>
        /// Dictonary of data-sources with instance-Id as key
        /// </summary>
        private static Dictionary<string, IStorageAccess> DataSources = new Dictionary<string, IStorageAccess>();
       
        /// <summary>
        /// Get the Data source with the given Id 
        /// </summary>
        /// <param name="instanceId">currently opened project instance Id</param>
        /// <returns><see cref="IStorageAccess"/></returns>
        internal static IStorageAccess DataSource(string instanceId)
        {
            // An empty id is rejected the same way as a null id.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException("instanceId");
            }

            // The first request for an id creates a CoreStorageAccess and registers it. Later
            // calls return that same instance.
            if (!DataSources.ContainsKey(instanceId))
            {
               return CreateDataAccess(instanceId);
            }

            return DataSources[instanceId]; 
        }

        /// <summary>
        /// Adds the data-source to the dictionay with the instance-Id as key
        /// </summary>
        /// <param name="storageAccess">data-source instance</param>
        /// <param name="instanceId">instance-Id</param>
        /// <param name="setByAssemblyName">Assembly name of the concrete data-sorce instance</param>
        internal static void SetStorageAccess(IStorageAccess storageAccess, string instanceId, string setByAssemblyName)
        {
            // This assembly may not register a data source for itself. Only other assemblies can
            // inject one.
            if (setByAssemblyName == "Siemens.Welrator.Testsuite.Styleguide.Storage")
            {
                throw new ArgumentException("Siemens.Welrator.Testsuite.Styleguide.Storage can't set data-source");
            }
            // The first source registered for an id is kept. A later source for the same id is
            // ignored without an error.
            if (!DataSources.ContainsKey(instanceId))
            {
                DataSources.Add(instanceId, storageAccess);
            }
        }
        /// <summary>
        /// Dispose the data-source
        /// </summary>
        /// <param name="instanceId">currently opened project instance Id</param>
        internal static void Dispose(string instanceId)
        {
            if (instanceId == null)
            {
                throw new ArgumentNullException("instanceId");
            }

            // An unknown id returns quietly. Only a CoreStorageAccess is disposed; an injected
            // source of another type is left as it is.
            if (!DataSources.ContainsKey(instanceId))
            {
                return;
            }

            (DataSources[instanceId] as CoreStorageAccess)?.Dispose();
            DataSources.Remove(instanceId);
        }

        private static IStorageAccess CreateDataAccess(string instanceId)
        {
            CoreStorageAccess coreStorage = new CoreStorageAccess(instanceId);
            DataSources.Add(instanceId, coreStorage);
            return coreStorage;
        }
    }
}
