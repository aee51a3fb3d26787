using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;

using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations
{
    /// <summary>
    /// Defines the <see cref="FindTestcase" />
    /// </summary>
    internal class FindTestcase : IOperation
    {
        #region fields

        /// <summary>
        /// Defines the m_Cache
        /// </summary>
        private readonly Cache<ISystemTestcaseDA> m_Cache;

        #endregion

        #region Constructors

        public FindTestcase(string cacheName)
        {
            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            m_Cache = CacheProvider.Instance.GetCache<ISystemTestcaseDA>(cacheName);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The Execute
        /// </summary>
        /// <param name="storageManager">The storage instances<see cref="IStorageAccess" /></param>
        /// <param name="testsuiteInformationCollection">The inout parameters from application layer<see cref="List{TestsuiteInformation}" /></param>
        /// <returns>The result<see cref="List{ISystemTestcaseDA}" /></returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> testsuiteInformationCollection)
        {
            // validate input parameters if invalid then throw argument null exception
            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            // Entries and their Data are not validated here, so a null entry or null Data throws
            // NullReferenceException in the loop.
            if (testsuiteInformationCollection == null)
            {
                throw new ArgumentNullException(nameof(testsuiteInformationCollection));
            }

            // find testcase in cache
            var listValue = new List<ISystemTestcaseDA>();
            // TestcaseID takes precedence over Name, and entries with neither key are skipped.
            // Misses are simply omitted, so the result can be shorter than the input, positions do
            // not line up, and one object can appear twice.
            foreach (var testsuiteInformation in testsuiteInformationCollection)
            {
                // Use testcase Id information to find the information from the cache
                if (testsuiteInformation.Data.ContainsKey("TestcaseID"))
                {
                    // to find the value from the cache method return the result if found else return empty list
                    string testcaseId = testsuiteInformation.Data["TestcaseID"].ToString();
                    // This is a linear scan over all cached values with an ordinal, case-sensitive
                    // id comparison.
                    ISystemTestcaseDA daObj = m_Cache.Values.FirstOrDefault(s => s.Id == testcaseId);
                    if (daObj != null)
                    {
                        listValue.Add(daObj);
                    }
                }
                else if (testsuiteInformation.Data.ContainsKey("Name"))
                {
                    // Find testcase from the cache based on testcase name
                    // to find the value from the cache method return the result if found else return empty list
                    string testcaseName = testsuiteInformation.Data["Name"].ToString();
                    // Names match case-insensitively with the invariant culture. When several
                    // cached testcases share a name, only the first in enumeration order is
                    // returned.
                    ISystemTestcaseDA daObj = m_Cache.Values.FirstOrDefault(s => s.Name.Equals(testcaseName, StringComparison.InvariantCultureIgnoreCase));
                    if (daObj != null)
                    {
                        listValue.Add(daObj);
                    }
                }
            }
            // The result is never null and is empty when nothing matched.
            return listValue;
        }

        #endregion
    }
}
