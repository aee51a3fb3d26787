/*
 * Answers whether the test case name in a single information entry is unused among the test cases
 * held in a named cache. The constructor binds the cache once. Execute checks its arguments,
 * rejects lists with more than one entry, and returns false when the shared validation reports any
 * message. Otherwise it compares the entry's "Name" value with the names of the cached test cases
 * and returns the answer boxed as a bool through the IOperation contract.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Naming;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    class TestcaseUniqueNameChecker : IOperation
    {
        #region Construction

        #region Constructor implementation

        public TestcaseUniqueNameChecker(string cacheName)
        {
            if (null == cacheName)
            {
                throw new System.ArgumentNullException("cacheName");
            }
            m_Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
        }
        #endregion
        #endregion

        #region Public Methods
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (null == informationList)
            {
                throw new System.ArgumentNullException("informationList");
            }

            if (null == storageManager)
            {
                throw new System.ArgumentNullException("storageManager");
            }
			
            // A list with exactly one entry is the expected input. If validation accepts an empty
            // list, FirstOrDefault below yields null and the method ends in the final return
            // false.
            if (informationList.Count > 1)
            {
                throw new System.ArgumentException("InformationList has invalid number of items");
            }
			
            // A validation message is reported as false instead of being thrown, so a caller gets
            // the same result for an invalid entry as for a name that is already taken.
            if (!string.IsNullOrEmpty(ValidationUtility.ValidateInformationList(informationList, false, false, false)))
            {
                return false;
            }

            TestsuiteInformation testsuiteInformation = informationList.FirstOrDefault();

            if (null != testsuiteInformation)
            {
                // The cast expects the value stored under "Name" to be a string.
                string testcaseName = (string)testsuiteInformation.Data["Name"];
                // The names are read from the cache at call time, and the comparison itself is
                // left to NameProvider.IsUniqueName.
                var uniqueNameList = m_Cache.Values.Select(x => x.Name).ToList();
                return NameProvider.IsUniqueName(testcaseName, uniqueNameList);
            }

            return false;
        }
        #endregion 

        #region Private members
        /// <summary>
        /// The cache is shared by name through CacheProvider, and this checker only reads its
        /// Values.
        /// </summary>
        private readonly Cache<ITestcaseDA> m_Cache;

        #endregion
    }
}
