using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;

    /// <summary>
    /// Refreshes the STScope in the Testcase(folder object) loaded in the scope.
    /// </summary>
    internal class RefreshScope : IOperation
    {
        /// <summary>
        /// Initializes a new instance of the RefreshScope class
        /// </summary>
        /// <param name="parentObject">Contains the parent folder object</param>
        /// <param name="cacheName">Contains the cache name to hold the testcase objects</param>
        public RefreshScope(IPlatformWrapper parentObject, String cacheName)
        {
            // Unlike the other operations, this one also rejects an empty cache name.
            if (String.IsNullOrEmpty(cacheName))
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            this.m_ParentObject = parentObject ?? throw new ArgumentNullException(nameof(parentObject));
            this.m_Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
        }

        /// <summary>
        /// Executes the refresh scope action
        /// </summary>
        /// <param name="storageManager">Storage manager instance to be used for reading the scope in the storage</param>
        /// <param name="informationList">List of information having executecommand input parameter values</param>
        /// <returns>Updated or not(true/false) based on whether the scope objects are attached to testcase</returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (informationList.Count == 0)
            {
                throw new ArgumentException(@"Input parameter informationList is empty");
            }

            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            // Every item is checked for a non-null Id, but only the first item is used below.
            this.ValidateInputParameters(informationList);

            String testcaseDaId = informationList.FirstOrDefault()?.Id;
            // The id comparison is exact and case-sensitive. The object found is later cast to the
            // concrete Testcase class, so any other ITestcaseDA implementation in this cache would
            // throw InvalidCastException there.
            ITestcaseDA testcaseDA = this.m_Cache.Values.FirstOrDefault(x => x.Id.Equals(testcaseDaId));

            // An id that is not in the cache returns false without reading storage.
            if (testcaseDA == null) // invalid testcase
            {
                return false;
            }

            var scopeInformation = storageManager.GenerateScopeStorageData(informationList.FirstOrDefault(), this.m_ParentObject);
            var scopeList = ConvertUtility.ConvertStorageDataToScopeDa(scopeInformation, testcaseDaId);

            // When no scope data comes back, the testcase keeps its current scope, no event is
            // raised, and false is returned.
            if (scopeList == null || scopeList.Count == 0)
            {
                return false;
            }

            // update new scope objects at testcase.
            ((Testcase)testcaseDA).UpdateScope(scopeList, EventContext.Internal);

            return true;
        }

        /// <summary>
        /// Only the Ids are checked; the Data of each item is not validated here.
        /// </summary>
        private void ValidateInputParameters(IEnumerable<TestsuiteInformation> informationList)
        {
            if (informationList.Select(x => x.Id).Any(x => x == null))
            {
                throw new ArgumentException("NULL Ids in the collection");
            }
        }

        /// <summary>
        /// Contains the parent object to which the testcase is attached
        /// </summary>
        private readonly IPlatformWrapper m_ParentObject;

        /// <summary>
        /// Contains the memory cache instance to hold the testcase DA objects
        /// </summary>
        private readonly Cache<ITestcaseDA> m_Cache;
    }
}
