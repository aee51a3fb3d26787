/*
 * Regenerates the scope of one cached ruleset from storage. Only the first entry is used, and its
 * Id is taken as the ruleset Id. The result is true only when the ruleset is cached and storage
 * yields a non-empty scope, which then replaces the ruleset's scope; otherwise it is false.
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
    class RefreshScope : IOperation
    {
		private IPlatformWrapper m_RulesetWrapper;
        readonly Cache<IRulesetDA> m_Cache = null;

		internal RefreshScope(IPlatformWrapper rulesetWrapper, string cacheName)
		{
			m_RulesetWrapper = rulesetWrapper;
			m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
		}

		public object Execute(IStorageAccess storageAccess, List<TestsuiteInformation> informationList)
		{
			if (informationList == null)
			{
				throw new ArgumentNullException("informationList");
			}

			if (informationList.Count == 0)
			{
				throw new ArgumentException("Input parameter informationList is empty");
			}

			if (storageAccess == null)
			{
				throw new ArgumentNullException("storageAccess");
			}

			ValidateInputParameters(informationList);

			// Entries after the first are only checked for non-null Ids.
			var ruleset = m_Cache.Values.FirstOrDefault(x => x.Id.Equals(informationList[0].Id));

			if (ruleset != null)
			{
				// Storage generates the scope data through the ruleset wrapper, and the conversion
				// ties it to the ruleset Id.
				var scopeDA = ConvertUtility.ConvertStorageDataToScopeDa(storageAccess.GenerateScopeStorageData(informationList[0], m_RulesetWrapper), informationList[0].Id);

				// A null or empty scope leaves the cached scope unchanged.
				if (scopeDA == null || scopeDA.Count == 0)
				{
					return false;
				}

				((RulesetDA)ruleset).UpdateScope(scopeDA, EventContext.WorkflowExecution);

				return true;
			}

		    // A ruleset missing from the cache gives false without storage being called.
		    return false;
		}
		
        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            // Only null Ids are rejected; empty or duplicate Ids pass.
            if (informationList.Select(x => x.Id).Any(x => x == null))
            {
                throw new ArgumentException("NULL Ids in the collection");
            }
        }
    }
}
