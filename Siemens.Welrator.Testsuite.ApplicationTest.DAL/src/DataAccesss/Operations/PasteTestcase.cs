using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;

    /// <summary>
    /// Adds testcases under the parent folder in storage, then caches them.
    /// </summary>
    internal class PasteTestcase : IOperation
    {
        /// <summary>
        /// Initializes a new instance of the PasteTestcase class
        /// </summary>
        /// <param name="parentObject">Contains the parent folder object reference</param>
        /// <param name="cacheName">Contains the cache name to hold the DA objects</param>
        internal PasteTestcase(IPlatformWrapper parentObject, String cacheName)
        {
            if (parentObject == null)
            {
                throw new ArgumentNullException(nameof(parentObject));
            }

            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
        }

        /// <summary>
        /// Creates new testcase in the storage and stores it within the cache
        /// </summary>
        /// <param name="storageManager">Contains the storageManager instance to be used for adding new testcase in the storage</param>
        /// <param name="informationList">Contains the informations on new testcase to be pasted onto the parent folder object <see cref="m_ParentObject"/></param>
        /// <returns>Collection of Testcase DA objects(<see cref="ITestcaseDA"/>) pasted to the parent object</returns>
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
                throw new ArgumentException(@"Input parameter informationList is empty");
            }

            // Each item needs a CommandId and non-null Data with no empty keys or null values. Id
            // and ParentId are not required.
            this.ValidateInputParameters(informationList);

            // Each name is checked against the cached testcases and against the names already
            // given to earlier items of this batch. Those names are added to this list as they are
            // assigned.
            var currentTestcaseNameList = m_Cache.Values.Select(x => x.Name).ToList();

            for (Int32 i = 0; i < informationList.Count; i++)
            {
                // Every item must carry a "Name" entry in Data.
                String presentName = informationList[i].Data["Name"].ToString();
                if (!NameProvider.IsUniqueName(presentName, currentTestcaseNameList))
                {
                    // Only the first character of the delimiter resource is used. Example: if the
                    // cache holds "T" and the batch has "T" twice, both items are renamed. The
                    // second name differs from the first because the first was already added to
                    // the list.
                    presentName = NameProvider.GiveUniqueName(presentName, Pnv.Default_Testcase_Delimiter[0].ToString(), currentTestcaseNameList);
                }

                currentTestcaseNameList.Add(presentName);
                // Writes the final name back into the caller's input, so after the call the input
                // shows the names actually stored.
                informationList[i].Data["Name"] = presentName;

            }

            // The cache is updated only after storage returns, so an exception from storage leaves
            // the cache unchanged.
            List<ITestcaseDA> testcases = ConvertUtility.StorageDataToDaObjects(storageManager.AddNewObjectsWithCoreObject(m_ParentObject, informationList));

            // Load the testcase initial folding information to cache.
            m_Cache.AddRange(ConvertUtility.DaObjectsToCacheCollection(testcases));

            return testcases;
        }

        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            var validationResult = ValidationUtility.ValidateInformationList(informationList, idCheckRequired: false, parentIdCheckRequired: false, isTransactable: true);

            if (!String.IsNullOrEmpty(validationResult))
            {
                throw new ArgumentException(validationResult);
            }
        }

        /// <summary>
        /// Contains the memory cache instance to hold the testcase DA objects
        /// </summary>
        private Cache<ITestcaseDA> m_Cache;

        /// <summary>
        /// Contains the parent folder object to which testcases are to be pasted
        /// </summary>
        private readonly IPlatformWrapper m_ParentObject;
    }
}
