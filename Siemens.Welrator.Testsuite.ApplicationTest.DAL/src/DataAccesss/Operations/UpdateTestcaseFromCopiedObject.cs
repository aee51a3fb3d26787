/*
 * Overwrites existing test cases with data from copied objects, matching each entry to a cached
 * test case by name. Each entry's "Name" is looked up among the cached test cases ignoring case,
 * and the core object is updated through UpdateWithCoreObject. The attributes it returns are
 * pushed into the cached Testcase: scope reset, TestcaseData, MetaInfo when present, and finally
 * the name when its exact casing differs. A test case missing from the cache throws, while a null
 * storage result returns false at once, leaving earlier entries updated.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Naming;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations
{
    class UpdateTestcaseFromCopiedObject : IOperation
    {
        #region Construction

        #region Constructor implementation

        internal UpdateTestcaseFromCopiedObject(IPlatformWrapper parentObject, string cacheName)
        {
            if (null == parentObject)
            {
                throw new System.ArgumentNullException("parentObject");
            }

            if (null == cacheName)
            {
                throw new System.ArgumentNullException("cacheName");
            }

            this.m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<ITestcaseDA>(cacheName);
        }

        #endregion
        #endregion

        #region Public Methods
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (null == storageManager)
            {
                throw new System.ArgumentNullException("storageManager");
            }

            if (null == informationList)
            {
                throw new System.ArgumentNullException("informationList");
            }

            // An empty list is rejected here, while the unique name checker lets it fall through
            // to false.
            if (informationList.Count == 0)
            {
                throw new System.ArgumentException("Input parameter informationList is empty");
            }

            ValidateInputParameters(informationList);

            foreach (var information in informationList)
            {
                // The entry is expected to carry a non-null "Name" value.
                var nameOfTestcaseToBeUpdated = information.Data["Name"].ToString();
                // Matching ignores case, so an entry named "Test1" finds a cached "test1".
                var currentTestcase = (Testcase)m_Cache.Values.Find(
                                        x => x.Name.ToString().Equals(nameOfTestcaseToBeUpdated, StringComparison.InvariantCultureIgnoreCase));

                if (null == currentTestcase)
                {
                    throw new System.ArgumentException("Testcase object to be updated is not available in the cache");
                }

                // The returned object's Attributes feed the cache updates below, and a null result
                // ends the call with false.
                var success = storageManager.UpdateWithCoreObject(currentTestcase.Id, information, m_ParentObject);

                if (null == success)
                {
                    return false;
                }
                var scopeDA = new List<IScopeDA>();
                // The scope list is replaced by one entry with empty strings and null, bound to
                // this test case's Id.
                scopeDA.Add(new ScopeDA(string.Empty, string.Empty, null, currentTestcase.Id));
                currentTestcase.UpdateScope(scopeDA, EventContext.Callback);

                // "TestcaseData" is read from the result without a check, unlike "MetaInfo" below.
                string testcaseData = success.Attributes["TestcaseData"].ToString();
                var updatedAttribute = new Dictionary<string, string> { { "TestcaseData", testcaseData } };
                // This update is raised with EventContext.Server, while the other cache updates
                // here use Callback.
                currentTestcase.UpdateAttribute(updatedAttribute, EventContext.Server);

                if (success.Attributes.ContainsKey("MetaInfo"))
                {
                    string metaInfo = success.Attributes["MetaInfo"].ToString();
                    updatedAttribute = new Dictionary<string, string> { { "MetaInfo", metaInfo } };
                    currentTestcase.UpdateAttribute(updatedAttribute, EventContext.Callback);
                }

                // The comparison is case-sensitive while the lookup was not, so a change in casing
                // alone, such as "test1" to "Test1", still renames the cached test case.
                if (!nameOfTestcaseToBeUpdated.Equals(currentTestcase.Name, StringComparison.InvariantCulture))
                {
                    currentTestcase.UpdateName(nameOfTestcaseToBeUpdated, EventContext.Callback);
                }
            }

            // This return is reached only when every entry passed through the loop without
            // throwing or returning false.
            return true;
        }

        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            var status = ValidationUtility.ValidateInformationList(informationList, false, false, false);

            if (!string.IsNullOrEmpty(status))
            {
                throw new System.ArgumentException(status);
            }

        }
        #endregion

        #region Private members

        /// <summary>
        /// The parent object is passed to each UpdateWithCoreObject call.
        /// </summary>
        private readonly IPlatformWrapper m_ParentObject;
        /// <summary>
        /// The cache is searched by name and updated in place after each storage write.
        /// </summary>
        private readonly Cache<ITestcaseDA> m_Cache;
        #endregion
    }
}
