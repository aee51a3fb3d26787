/*
 * Resolves each information entry to a cached ruleset, either by domain object id or by name, and
 * returns the matches as a list. The id key is checked first, so an entry carrying both keys is
 * looked up by id only. An entry that matches nothing adds nothing, so the result can be shorter
 * than the input or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// Represents the ruleset find command
    /// </summary>
    internal class FindRuleset : IOperation
    {
        private Cache<IRulesetDA> m_Cache = null;

        internal FindRuleset(IPlatformWrapper parentObject, string cacheName)
        {
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        /// <summary>
        /// This functions returns the IRulesetDA object
        /// </summary>
        /// <param name="storageManager">storage manager pointing to the right layer</param>
        /// <param name="informationList">list of information having ruleset domain id</param>
        /// <returns>instance of IRulesetDA</returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (storageManager == null)
            {
                throw new ArgumentNullException("storageManager");
            }

            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input parameter information list is empty", "informationList");
            }

            var returnlist = new List<IRulesetDA>();

            foreach (var information in informationList)
            {
                if (information.Data.ContainsKey("Ruleset.DomainObjectID"))
                {
                    // The value is trimmed before comparing, so " R1 " finds the ruleset whose id
                    // is "R1".
                    var rulesetId =
                        information.Data.First(
                            x =>
                                x.Key.Equals("Ruleset.DomainObjectID", StringComparison.InvariantCultureIgnoreCase))
                            .Value.ToString().Trim();
                    // The id comparison is exact and case-sensitive, unlike the name lookup below.
                    var rulesetDa = m_Cache.Values.FirstOrDefault(x => x.Id == rulesetId);
                    if (rulesetDa != null)
                    {
                        returnlist.Add(rulesetDa);
                    }
                    // Skips the name lookup even when no ruleset had this id.
                    continue;
                }

                if (information.Data.ContainsKey("Name"))
                {
                    var name =
                        information.Data.First(s => s.Key.Equals("Name")).Value.ToString();
                    // Only the first cached ruleset whose name matches, ignoring case, is added.
                    // For example, with rulesets named "Main" and "MAIN", an entry with Name
                    // "main" returns just the one that comes first in the cache.
                    foreach (var rule in m_Cache.Values)
                    {
                        if (!rule.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }
                        returnlist.Add(rule);
                        break;
                    }
                }
            }

            // Duplicates are kept: two entries that resolve to the same ruleset add it twice.
            return returnlist;
        }
    }
}
