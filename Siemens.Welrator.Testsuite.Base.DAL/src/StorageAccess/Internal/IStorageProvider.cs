using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal
{
    /// <summary>
    /// Provides access to the storage engine with different Backend
    /// </summary>
    public interface IStorageProvider
    {
        /// <summary>
        /// Gets the current storage.
        /// </summary>
        /// <returns>Returns a storage context.</returns>
        IStorageAccess CurrentStorage();

        /// <summary>
        /// Create storage context based on storage type
        /// </summary>
        /// <param name="storageType">Parameter used to store a combination of storage backend type and context type</param>
        /// <returns>Returns a storage context</returns>
        IStorageAccess CreateStorage(StorageType storageType);
    }

    /// <summary>
    /// Define enum for the Storage type
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// Default without any storage Backend and storage context information
        /// </summary>
        Default,

        /// <summary>
        /// Storage type for TSD OpenSession.
        /// </summary>
        FileStorage,

        /// <summary>
        /// Storage type for TSD OpenSession.
        /// </summary>
        CoreObjectStorage,

        /// <summary>
        /// Storage type for Mock Test.
        /// </summary>
        MockStorage
    }
}
