using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL
{
    /// <summary>
    /// Operation to paste test suite item into another test suite folder cache.
    /// </summary>
    internal class PasteTestcase : IOperation
    {
        /// <summary>
        /// Parent Network Object on which this operation is to be applied.
        /// </summary>
        private readonly IPlatformWrapper m_ParentObject;

        /// <summary>
        /// Cache Instance.
        /// </summary>
        private Cache<ISystemTestcaseDA> m_Cache;

        /// <summary>
        /// Convert utility instance.
        /// </summary>
        private ConvertUtility convertUtility = new ConvertUtility();

        /// <summary>
        /// Validation utility instance.
        /// </summary>
        private ValidationUtility validationUtility = new ValidationUtility();

        /// <summary>
        /// Initializes a new instance of the PasteTestcase.
        /// </summary>
        /// <param name="parentObject">The Parent object.</param>
        /// <param name="cacheName">The cache name.</param>
        internal PasteTestcase(IPlatformWrapper parentObject, string cacheName)
        {
            if (parentObject == null)
            {
                throw new ArgumentNullException("parentObject");
            }

            if (cacheName == null)
            {
                throw new ArgumentNullException("cacheName");
            }

            this.m_ParentObject = parentObject;
            // The cache is looked up once, by the name the manager passes in. Every operation
            // built with the same name shares it.
            this.m_Cache = CacheProvider.Instance.GetCache<ISystemTestcaseDA>(cacheName);
        }

        /// <summary>
        /// Execute the operation holding the logic to paste any item into a test suite.
        /// </summary>
        /// <param name="storageManager">The storage manager.</param>
        /// <param name="informationList">The information list.</param>
        /// <returns>Returns the pasted objects.</returns>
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

            // An empty list is rejected, so storage is never called with nothing to add.
            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input parameter informationList is empty");
            }

            // Validation runs before any name is rewritten, so a rejected list is left as it came
            // in.
            this.ValidateInputParameters(informationList);

            // This snapshot of existing names grows as the loop assigns names. Two pasted items
            // with the same name therefore also get distinct names, not just distinct from cached
            // items. The cache itself is not changed until storage has succeeded.
            var names = m_Cache.Values.Select(x => x.Name).ToList(); // Getting names from existing cache

            // For Unique testsuite naming
            for (int outerCount = 0; outerCount < informationList.Count; outerCount++)
            {
                // Data must be a Dictionary<string, object> holding a "Name" key. Otherwise the
                // cast or the key lookup throws.
                var testsuiteName = informationList[outerCount].Data["Name"].ToString();

                // Unique name generation
                if (!NameProvider.IsUniqueName(testsuiteName, names))
                {
                    // Create unique name
                    testsuiteName = NameProvider.GiveUniqueName(testsuiteName, Pnv.Default_Testcase_Delimiter[0].ToString(), names);
                }

                // Add to list to check unique among all resources to be pasted.
                names.Add(testsuiteName);

                // Set name after unique generation.
                informationList[outerCount].Data["Name"] = testsuiteName;
            }

            // Names are written back into each item's Data before this call, so storage receives
            // the unique names.
            var storageObjects = storageManager.AddNewObjectsWithCoreObject(m_ParentObject, informationList);

            // Create DA object from Storage
            var items = this.convertUtility.StorageDataToDaObjects(storageObjects);

            // Add into system cache
            this.m_Cache.AddRange(this.convertUtility.DaObjectsToCacheCollection(items), CacheLifetime.Cyclic);

            // (Return final list to update the UI)
            return items;
        }

        /// <summary>
        /// Validate input parameter.
        /// </summary>
        /// <param name="informationList">The List of test suite information.</param>
        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            // A pasted item needs only Data. Id and Object may be absent.
            string sResult = validationUtility.ValidateInformationList(informationList);

            // A non-empty result is the validation message and becomes the exception text.
            if (!string.IsNullOrEmpty(sResult))
            {
                throw new ArgumentException(sResult);
            }
        }
    }
}
