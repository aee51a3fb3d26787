/*
 * Checks whether a proposed rule name is unique among the rules of one cached ruleset, which is
 * found through the item's ParentId.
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
    internal class RuleUniqueName : IOperation
    {
        private Cache<IRulesetDA> m_Cache;

        public RuleUniqueName(string cacheName)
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

            // Only the first item is examined because the loop body always returns; an empty list
            // yields false, and so does a parent ruleset that is missing from the cache.
            foreach (TestsuiteInformation information in informationList)
            {
                var ruleset = m_Cache.Values.Find(x => x.Id == information.ParentId);
                if (ruleset == null)
                {
                    return false;
                }

                // A missing Name key throws KeyNotFoundException; a Name value that is not a
                // string reaches the name check as null because of the as cast.
                return NameProvider.IsUniqueName(information.Data["Name"] as string, ruleset.Rules.Select(x => x.Name).ToList());
            }

            return false;
        }
    }
}
