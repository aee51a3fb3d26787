/*
 * Checks whether a proposed test case name is unused among the test cases currently held in a
 * named cache. Execute accepts at most one TestsuiteInformation and runs ValidationUtility on it.
 * It then compares the item's "Name" value with the names of all cached entries through
 * NameProvider.IsUniqueName. A validation message or an empty list gives false instead of an
 * exception; only null arguments or more than one item throw. Storage is never read, so the answer
 * depends on what has already been loaded into the cache, for example by LoadTestcase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations
{
    internal class TestcaseUniqueNameChecker : IOperation
    {
        #region Fields

        private readonly Cache<ISystemTestcaseDA> m_Cache;

        #endregion Fields

        public TestcaseUniqueNameChecker(string cacheName)
        {
            if (cacheName == null) throw new ArgumentNullException(nameof(cacheName));
            m_Cache = CacheProvider.Instance.GetCache<ISystemTestcaseDA>(cacheName);
        }

        #region Implementation of IOperation

        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (informationList == null) throw new ArgumentNullException(nameof(informationList));

            if (storageManager == null) throw new ArgumentNullException(nameof(storageManager));

            // More than one item throws, but an empty list passes this check and ends with false
            // further down.
            if (informationList.Count > 1) throw new ArgumentException("InformationList has invalid number of items");

            var validationUtility = new ValidationUtility();
            // Any non-empty validation message means false rather than an exception, unlike the
            // update operations, which throw with that message.
            if (!string.IsNullOrEmpty(validationUtility.ValidateInformationList(informationList, false, false, false)))
                return false;

            TestsuiteInformation info = informationList.FirstOrDefault();
            if (info != null)
            {
                // The value is cast directly, so a "Name" entry that is not a string throws
                // InvalidCastException.
                var nameTestcase = (string)info.Data["Name"];
                // Names are taken from the cache at call time; an empty cache gives an empty list
                // to compare against.
                var testcaseNameList = m_Cache.Values.Select(x => x.Name).ToList(); ;

                return NameProvider.IsUniqueName(nameTestcase, testcaseNameList);
            }

            return false;
        }
        #endregion Implementation of IOperation
    }
}
