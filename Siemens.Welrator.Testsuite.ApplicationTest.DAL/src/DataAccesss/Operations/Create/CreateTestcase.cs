/*
 * Base for operations that add new test cases under one parent object. Execute checks its
 * arguments and lets the subclass turn the incoming information list into the data to store. It
 * then asks storage to add those objects under the parent, converts the stored data into
 * data-access objects, adds them to the named cache until it is closed, and returns them.
 * Subclasses supply ProcessTestsuiteInformation and can use GenerateDefaultParams for initial
 * attribute values.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Create
{
    internal abstract class CreateTestcase : IOperation
    {
        /// <summary>
        /// Parent under which each new test case is added; set once in the constructor and passed
        /// to storage on every Execute.
        /// </summary>
        private readonly IPlatformWrapper m_ParentObject;

        /// <summary>
        /// Cache fetched by name from the provider singleton; subclasses read it, for example to
        /// find names already in use, and Execute adds the new objects to it.
        /// </summary>
        protected Cache<ITestcaseDA> Cache { get; }

        /// <summary>
        /// Both arguments are required; a null for either throws before the cache is looked up.
        /// </summary>
        protected CreateTestcase(IPlatformWrapper parentObject, string cacheName)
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
            // Get the test case cache
            Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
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

            // Runs before storage is called, so an exception thrown here, as both subclasses do on
            // invalid input, leaves storage and cache untouched.
            var processedInformationList = ProcessTestsuiteInformation(informationList);

            var processedTestcaseStorageData = storageManager.AddNewObjects(m_ParentObject, processedInformationList);

            var processedTestcaseDataAccessObjects = ConvertUtility.StorageDataToDaObjects(processedTestcaseStorageData);

            // Add the new test cases to cache
            Cache.AddRange(ConvertUtility.DaObjectsToCacheCollection(processedTestcaseDataAccessObjects), CacheLifetime.UntilClosed);
            // Returned as object; the caller gets the same collection that was just added to the
            // cache.
            return processedTestcaseDataAccessObjects;
        }

        /// <summary>
        /// Builds a new dictionary on each call with the given name, the default application
        /// subtype and fixed initial text for the test case data, meta info and internal info.
        /// </summary>
        protected Dictionary<string, object> GenerateDefaultParams(string name)
        {
            return new Dictionary<string, object>
            {
                { "Name", name },
                { "Subtype", ApplicationContext.XmlDefaultApplicationName.ToString() },
                { "TestcaseData", "VAR\r\n\r\nEND_VAR\r\n\r\nSTEP: \"Step name\"\r\n\r\nEND_STEP" },
                { "MetaInfo", "<MetaInfo><Attribute key = \"SchemaVersion\" value=\"16.1.0\" /><Attribute key = \"Author\" value=\"\" /><Attribute key = \"Version\" value=\"0.1\" /><Attribute key = \"Comment\" value=\"\" /></MetaInfo>" },
                { "ApplicationInternalInfo", "<ApplicationInfo><Attribute key=\"FoldingInformation\" value=\"\"/></ApplicationInfo>" }
            };
        }

        /// <summary>
        /// Receives the caller's list read-only and returns the list that is handed to storage.
        /// </summary>
        protected abstract List<TestsuiteInformation> ProcessTestsuiteInformation(IReadOnlyCollection<TestsuiteInformation> informationList);
    }
}
