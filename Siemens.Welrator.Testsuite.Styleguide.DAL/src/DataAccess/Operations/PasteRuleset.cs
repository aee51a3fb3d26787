/*
 * Creates new rulesets from the given entries and adds them to the named cache. Each entry's
 * Data["Name"] is first made unique against the names of all cached rulesets and the names already
 * chosen earlier in the same batch. The chosen name is written back into the caller's entry.
 * Storage then creates the objects. The returned storage data is converted to DA objects, which
 * are cached and returned.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// Performs the Add and Paste of an IRuleset Object
    /// </summary>
    internal class PasteRuleset : IOperation
    {
        private readonly IPlatformWrapper m_ParentObject;
        /// <summary>
        /// Taken by name from the shared CacheProvider; both the name check and the new entries use
        /// this cache.
        /// </summary>
        private Cache<IRulesetDA> m_Cache = null;
        private string m_CacheName;

        internal PasteRuleset(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
            m_CacheName = cacheName;
        }

        public object Execute(IStorageAccess storageManager,
            List<TestsuiteInformation> informationList)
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
                throw new ArgumentException("Input parameter informationList is empty");
            }

            ValidateInputParameters(informationList);


            // A snapshot of the cached names; names chosen in the loop are appended so that later
            // entries avoid them too.
            var uniqueNames = m_Cache.Values.Select(x => x.Name).ToList();
            for (int count = 0; count < informationList.Count; count++)
            {
                // Each entry must carry a "Name" key in Data, or the indexer throws.
                var name = informationList[count].Data["Name"].ToString();
                if (!NameProvider.IsUniqueName(name, uniqueNames))
                {
                    // NameProvider derives a name with "_" as separator that is not in
                    // uniqueNames. For example, if "A" is cached and two entries are both named
                    // "A", each gets a different generated name.
                    name = NameProvider.GiveUniqueName(name, "_", uniqueNames);
                }
                uniqueNames.Add(name);
                // Overwrites the caller's Data so that storage receives the unique name.
                informationList[count].Data["Name"] = name;
            }

            // All entries are created in one call, together with their core objects.
            var storageData = storageManager.AddNewObjectsWithCoreObject(m_ParentObject, informationList);

            var daObjects = ConvertUtility.StorageDataToDaObjects(storageData, m_CacheName);
            // The new rulesets are cached with Model lifetime, so later operations on this cache
            // can find them by Id.
            m_Cache.AddRange(ConvertUtility.DaObjectsToCacheCollection(daObjects),
                CacheLifetime.Model);

            return daObjects;
        }

        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            string validationMessage = ValidationUtility.ValidateInformationList(informationList,
                false, false);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                throw new ArgumentException(validationMessage);
            }
        }
    }
}
