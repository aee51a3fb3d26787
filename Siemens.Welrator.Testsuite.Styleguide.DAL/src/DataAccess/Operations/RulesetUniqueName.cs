/*
 * Checks whether a proposed ruleset name is unique among the names of all rulesets held in the
 * cache.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    internal class RulesetUniqueName : IOperation
    {
        private Cache<IRulesetDA> m_Cache;

        public RulesetUniqueName(string cacheName)
        {
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        public object Execute(IStorageAccess storageAccess, List<TestsuiteInformation> informationList)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (storageAccess == null)
            {
                throw new ArgumentNullException(nameof(storageAccess));
            }

            // Only the first item is checked because the body returns at once; with an empty list
            // the method returns false.
            foreach (TestsuiteInformation information in informationList)
            {
                // The names of every cached ruleset form the comparison list; a missing Name key
                // throws KeyNotFoundException, and a value that is not a string is passed as null.
                return NameProvider.IsUniqueName(information.Data["Name"] as string, m_Cache.Values.Select(x => x.Name).ToList());
            }

            return false;
        }
    }
}
