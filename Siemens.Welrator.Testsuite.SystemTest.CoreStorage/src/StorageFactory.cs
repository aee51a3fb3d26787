/*
 * Holds one shared registry of storage access objects keyed by instance id. DataSource returns the
 * object registered for an id, or creates a SystemTestStorageAccess and registers it.
 * SetStorageAccess lets callers add or replace the entry for an id. Dispose removes an entry and
 * disposes it when it is a SystemTestStorageAccess. The dictionary is static, so every caller sees
 * the same entries.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.CoreStorage
{
    using Base.DAL.StorageAccess.Internal;
    using System;
    using System.Collections.Generic;

    [System.CLSCompliant(false)]
    public sealed class StorageFactory
    {
        private static readonly Lazy<StorageFactory> m_Instance = new Lazy<StorageFactory>(() => new StorageFactory());
        /// <summary>
        /// The Lazy default constructor builds an empty dictionary on first access.
        /// </summary>
        private static Lazy<Dictionary<string, IStorageAccess>> m_StorageAccessCollection
            = new Lazy<Dictionary<string, Base.DAL.StorageAccess.Internal.IStorageAccess>>();

        public static StorageFactory Instance
        {
            get
            {
                return m_Instance.Value;
            }
        }

        public IStorageAccess DataSource(string instanceId)
        {
            // Null and empty ids both raise ArgumentNullException.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new System.ArgumentNullException("instanceId");
            }

            // A missing id gets a default entry that is stored, so later calls for the same id
            // return that same object.
            if (!m_StorageAccessCollection.Value.ContainsKey(instanceId))
            {
                return this.CreateDataAccess(instanceId);
            }

            return m_StorageAccessCollection.Value[instanceId];
        }

        public void SetStorageAccess(IStorageAccess storageAccess, string instanceId, string setByAssemblyName)
        {
            // The check is an exact string match on the name the caller passes in.
            if (setByAssemblyName == "Siemens.Welrator.Testsuite.SystemTest.CoreStorage")
            {
                throw new System.ArgumentException("Siemens.Welrator.Testsuite.SystemTest.CoreStorage can't set data-source");
            }

            if (!m_StorageAccessCollection.Value.ContainsKey(instanceId))
            {
                m_StorageAccessCollection.Value.Add(
                    instanceId,
                    storageAccess);
            }
            else
            {
                // Replacing an entry does not dispose the object it held.
                m_StorageAccessCollection.Value[instanceId] = storageAccess;
            }
        }

        public void Dispose(string instanceId)
        {
            if (instanceId == null)
            {
                throw new System.ArgumentNullException("instanceId");
            }

            // Unknown ids return without error, and an empty id reaches this lookup.
            if (!m_StorageAccessCollection.Value.ContainsKey(instanceId))
            {
                return;
            }

            IStorageAccess storageAccess = m_StorageAccessCollection.Value[instanceId];
            // The entry is removed before disposal. Objects that are not SystemTestStorageAccess
            // are only dropped from the registry.
            m_StorageAccessCollection.Value.Remove(instanceId);

            (storageAccess as SystemTestStorageAccess)?.Dispose();
        }

        private IStorageAccess CreateDataAccess(string instanceId)
        {
            var storageAccess = new SystemTestStorageAccess(instanceId);
            m_StorageAccessCollection.Value.Add(instanceId, storageAccess);
            return storageAccess;
        }
        /// <summary>
        /// The private constructor makes Instance the only way to get a factory.
        /// </summary>
        private StorageFactory()
        {
        }
    }
}
