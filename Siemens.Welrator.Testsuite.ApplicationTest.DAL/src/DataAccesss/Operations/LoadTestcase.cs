using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;

    /// <summary>
    /// Loads the testcase from storage and updates the DA objects in cache memory
    /// </summary>
    internal class LoadTestcase : IOperation
    {
        /// <summary>
        /// Initializes a new instance of the LoadTestcase class
        /// </summary>
        /// <param name="parentObject">Contains the parent folder object reference</param>
        /// <param name="cacheName">Contains the cache name to hold the testcase DA objects</param>
        internal LoadTestcase(IPlatformWrapper parentObject, String cacheName)
        {
            if (parentObject == null)
            {
                throw new ArgumentNullException(nameof(parentObject));
            }

            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
        }

        /// <summary>
        /// Executes the load operation
        /// </summary>
        /// <param name="storageManager">Contains the instance of storagemanager to be used for reading testcase objects from the storage</param>
        /// <param name="informationList">Ignored param</param>
        /// <returns>Collection of DA testcase objects <see cref="ITestcaseDA"/></returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            // informationList is never read, so null or empty input is accepted.
            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            // Reads every testcase under the parent folder from storage on each call, not only
            // those missing from the cache.
            List<ITestcaseDA> testcases = ConvertUtility.StorageDataToDaObjects(storageManager.Get(m_ParentObject));

            // Simply cache all the retrieved storage data
            m_Cache.AddRange(ConvertUtility.DaObjectsToCacheCollection(testcases));

            return testcases;
        }

        /// <summary>
        /// Contains the memory cache instance to hold the testcase DA objects
        /// </summary>
        private Cache<ITestcaseDA> m_Cache;

        /// <summary>
        /// Contains the parent folder object from which testcases are loaded
        /// </summary>
        private IPlatformWrapper m_ParentObject;
    }
}
