using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;

    /// <summary>
    /// Deletes the testcase from storage and cache memory.
    /// </summary>
    internal class DeleteTestcase : IOperation
    {
        /// <summary>
        /// Initializes a new instance of the deleteTestcase class
        /// </summary>
        /// <param name="parentObject">Contains the parent folder object reference</param>
        /// <param name="cacheName">Contains the cache name to hold the testcase DA objects</param>
        internal DeleteTestcase(IPlatformWrapper parentObject, String cacheName)
        {
            if (parentObject == null)
            {
                throw new ArgumentNullException(nameof(parentObject));
            }

            // Only null is rejected, so an empty cache name is accepted.
            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
        }

        /// <summary>
        /// Executes the delete operation
        /// </summary>
        /// <param name="storageManager">Contains the instance of storagemanager to be used for deleting testcase in the storage</param>
        /// <param name="informationList">Contains the collection of testcase ids to be deleted</param>
        /// <returns>true/false based on the deletion execution state</returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            // Returns a boxed bool, which is true when the storage delete succeeds.
            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // Each item needs a non-blank Id, a CommandId and non-null Data with no empty keys or
            // null values. A failure throws before storage is touched.
            this.ValidateInputParameters(informationList);

            // Storage is deleted first; when it reports failure, the cache is left as it was.
            if (storageManager.Delete(m_ParentObject, informationList) == false)
            {
                return false;
            }

            // Storage deletion has already succeeded at this point. Every id is removed from the
            // cache; ids the cache does not hold are skipped.
            foreach (TestsuiteInformation information in informationList)
            {
                m_Cache.Remove(information.Id);
            }

            return true;
        }

        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            var validationResult = ValidationUtility.ValidateInformationList(informationList, idCheckRequired: true, parentIdCheckRequired: false, isTransactable: true);

            if (!String.IsNullOrEmpty(validationResult))
            {
                throw new ArgumentException(validationResult);
            }
        }

        /// <summary>
        /// Contains the memory cache instance to hold the testcase DA objects
        /// </summary>
        private Cache<ITestcaseDA> m_Cache;

        /// <summary>
        /// Contains the parent folder object on which operation to be executed for deleting testcases
        /// </summary>
        private IPlatformWrapper m_ParentObject;
    }
}
