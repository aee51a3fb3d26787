/*
 * Deletes rulesets from storage and then removes them from the ruleset cache. Execute validates
 * the list and sends one Delete call for all items. It touches the cache only when that call did
 * not report false, so a failed delete leaves the cache as it was.
 */
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// Delete the Ruleset objects from cache as well as from data storage(Xml)
    /// </summary>
    internal class DeleteRuleset : IOperation
    {
        private IPlatformWrapper m_ParentObject;
        /// <summary>
        /// Cache obtained by name from CacheProvider.Instance; entries are removed only after the
        /// storage delete.
        /// </summary>
        private Cache<IRulesetDA> m_Cache;

        internal DeleteRuleset(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input parameter informationList is empty");
            }

            ValidateInputParameters(informationList);

            // All items go to storage in a single call, together with the parent object.
            var operationStatus = storageManager.Delete(m_ParentObject, informationList);
            // The static object.Equals is true only for a boxed false; a null or non-boolean
            // status falls through, so the cache entries are still removed. For example, a null
            // status leads to removal and is then returned as null.
            if (Equals(operationStatus, false))
            {
                return operationStatus;
            }

            foreach (var information in informationList)
            {
                // Every Id is removed from the cache; an Id that is not currently cached is skipped.
                m_Cache.Remove(information.Id);
            }

            // The storage status is returned once no deleted Id remains in the cache.
            return operationStatus;
        }

        /// <summary>
        /// Throws ArgumentException with the validator's message whenever the validator returns a
        /// non-empty string.
        /// </summary>
        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            string validationResult = ValidationUtility.ValidateInformationList(informationList);
            if (!string.IsNullOrEmpty(validationResult))
            {
                throw new ArgumentException(validationResult);
            }
        }
    }
}
