using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;

    /// <summary>
    /// Looks up testcases in the cache only; storage is not queried here.
    /// </summary>
    internal class FindTestcase : IOperation
    {
        public FindTestcase(String cacheName)
        {
            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            m_Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
        }

        /// <summary>
        /// Finds the testcase based on given testcase id or testcase name
        /// </summary>
        /// <param name="storageManager">Storage manager instance to be used for finding testcase in the storage</param>
        /// <param name="information">Information having executecommand input parameter values</param>
        /// <returns>
        /// Collection of testcases(ITestcaseDA) matching to the given testcase id or testcase name
        /// </returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> information)
        {
            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            if (information == null)
            {
                throw new ArgumentNullException(nameof(information));
            }

            List<ITestcaseDA> testcases = new List<ITestcaseDA>();

            // TestcaseID takes priority over Name when an item has both. An item with neither key,
            // or with no match, adds nothing. So the result can be shorter than the input and can
            // hold the same testcase twice.
            foreach (TestsuiteInformation eachInformation in information)
            {
                if (eachInformation.Data.ContainsKey("TestcaseID"))
                {
                    String actualTestcaseId = eachInformation.Data.First((s) => s.Key.Equals("TestcaseID", StringComparison.InvariantCultureIgnoreCase)).Value.ToString().Trim();
                    // Id matching is exact and case-sensitive, while name matching below ignores
                    // case.
                    var testcase = m_Cache.Values.FirstOrDefault(s => s.Id == actualTestcaseId);

                    if (testcase != null)
                    {
                        testcases.Add(testcase);
                    }
                }
                else if (eachInformation.Data.ContainsKey("Name"))
                {
                    String actualTestcaseName = eachInformation.Data.First((s) => s.Key.Equals("Name")).Value.ToString().Trim();
                    var testcase =  m_Cache.Values.FirstOrDefault(s => s.Name.Equals(actualTestcaseName, StringComparison.InvariantCultureIgnoreCase));

                    if (testcase != null)
                    {
                        testcases.Add(testcase);
                    }
                }
            }

            // Returned as object; the runtime type is List<ITestcaseDA>.
            return testcases;
        }

        /// <summary>
        /// Contains the memory cache instance to hold the testcase DA objects
        /// </summary>
        private Cache<ITestcaseDA> m_Cache;
    }
}
