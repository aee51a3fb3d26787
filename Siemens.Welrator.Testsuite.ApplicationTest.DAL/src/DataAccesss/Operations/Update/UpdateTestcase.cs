/*
 * Serves as the template for operations that update existing test cases, both in storage and in
 * their cached objects. Execute checks its arguments, keeps the storage manager for subclasses,
 * and validates the whole list before touching anything, throwing on any validation message. For
 * each entry it finds the test case in the cache by Id and lets the subclass turn the entry into
 * the attributes to store. It writes them through the storage manager, replaces the entry's Data
 * with those attributes, and hands the outcome to the subclass's PostUpdateOperation.
 */
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    abstract class UpdateTestcase : IOperation
    {
        #region Private members
        private readonly Cache<ITestcaseDA> m_Cache;

        /// <summary>
        /// The parent object is passed to each storage update and is available to the subclasses'
        /// follow-up helpers.
        /// </summary>
        protected IPlatformWrapper ParentObject { get; }
        /// <summary>
        /// This property is set only at the start of Execute and holds the manager of the most
        /// recent call.
        /// </summary>
        protected IStorageAccess StorageAccess { get; private set; }
        protected UpdateUtility UpdateUtility { get; }
        #endregion

        #region Construction

        #region Constructor implementation

        protected UpdateTestcase(IPlatformWrapper parentObject, string cacheName)
        {
            if (null == parentObject)
            {
                throw new System.ArgumentNullException("parentObject");
            }
            else if (null == cacheName)
            {
                throw new System.ArgumentNullException("cacheName");
            }

            UpdateUtility = new UpdateUtility();
            ParentObject = parentObject;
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

            // The manager is stored before the loop so that overrides, such as the scope update,
            // can reach it from PostUpdateOperation without it being passed as an argument.
            StorageAccess = storageManager;
            ValidateInputParameters(informationList);
            var result = true;

            foreach (var information in informationList)
            {
                // The lookup is by Id. An entry whose test case is not cached makes the whole call
                // return false at once, and entries before it have already been written.
                var testcaseDa = m_Cache.ContainsItem(information.Id) ? (Testcase)m_Cache[information.Id] : null;

                if (testcaseDa == null)
                {
                    // Testcase does not exist
                    return false;
                }

                Dictionary<string, object> processedInformation = ProcessTestsuiteInformation(testcaseDa, information);
                // ToDictionary hands storage its own copy, while processedInformation itself is
                // kept for the Data assignment below.
                var updateSuccess = storageManager.Update(testcaseDa.Id,
                    UpdateUtility.CreateProcessedTestsuiteInformation(processedInformation.ToDictionary(x => x.Key, y => y.Value), information), ParentObject);
                // A failed write does not stop the loop. The result stays true only if every write
                // succeeded, so writes returning true, false and true give false.
                result &= updateSuccess;

                // The information is updated with the processed data, which may contain values added during processing
                information.Data = processedInformation;
                // This call is also made for failed writes, passing the status, so each override
                // decides what to do. Every override shown returns early on false.
                PostUpdateOperation(updateSuccess, testcaseDa, information);
            }
            return result;
        }
        #endregion

        #region Private Methods

        private void ValidateInputParameters(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            var status = ValidationUtility.ValidateInformationList(informationList, true, false, true);

            if (!string.IsNullOrEmpty(status))
            {
                throw new System.ArgumentException(status);
            }
        }
        
        /// <summary>
        /// Turns one entry into the attribute dictionary that is stored, and that dictionary then
        /// replaces the entry's Data.
        /// </summary>
        protected abstract Dictionary<string, object> ProcessTestsuiteInformation(ITestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation);
        /// <summary>
        /// Receives the entry after its Data has been replaced by the processed attributes, so it
        /// sees those keys, not the caller's originals.
        /// </summary>
        protected abstract void PostUpdateOperation(bool operationStatus, ITestcaseDA testcaseDa, TestsuiteInformation processedInformation);
        #endregion
    }
}
