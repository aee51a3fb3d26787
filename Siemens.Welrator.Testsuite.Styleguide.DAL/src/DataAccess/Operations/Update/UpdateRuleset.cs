using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update
{
    /// <summary>
    /// Template for ruleset updates. The base validates input, finds the ruleset and writes to
    /// storage. Derived classes build the data to write and apply the result to the cached ruleset.
    /// </summary>
    internal abstract class UpdateRuleset : IOperation
    {
        private readonly Cache<IRulesetDA> m_Cache;

        /// <summary>
        /// Gets or sets the storage access to make the required updation on the storage
        /// </summary>
        protected IStorageAccess StorageAccess { get; private set; }

        /// <summary>
        /// Gets the parent object
        /// </summary>
        protected IPlatformWrapper ParentObject { get; }

        /// <summary>
        /// Gets the Xml handling related to PropertyInformation of Ruleset
        /// </summary>
        protected XmlRulesetHandling RulesetHandling { get; }

        /// <summary>
        /// Gets the UpdateUtility
        /// </summary>
        protected UpdateUtility UpdateUtility { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateRuleset"/> class.
        /// </summary>
        protected UpdateRuleset(IPlatformWrapper parentObject, string cacheName)
        {
            // Both arguments are required. cacheName selects which shared ruleset cache this
            // operation reads.
            if (parentObject == null)
            {
                throw new ArgumentNullException(nameof(parentObject));
            }

            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
            this.RulesetHandling = new XmlRulesetHandling();
            this.UpdateUtility = new UpdateUtility();
        }

        /// <summary>
        /// This method will validate the information contents as per the requirement of derived update operation
        /// or update required operation to perform in a children classes.
        /// </summary>
        /// <param name="rulesetDa">Ruleset to be processed for update</param>
        /// <param name="testsuiteInformation">Information object received for the update</param>
        /// <returns>Dictionary object to be used in updating the object into Storage</returns>
        protected abstract Dictionary<string, object> ProcessTestsuiteInformation(IRulesetDA rulesetDa, TestsuiteInformation testsuiteInformation);

        /// <summary>
        /// Perform the operation which is to be and update accordingly required steps after the storage update.
        /// </summary>
        /// <param name="operationStatus">Status of Updation into storage</param>
        /// <param name="rulesetDa">Underlying Ruleset with is been updated.</param>
        /// <param name="processedInformation">Information which been processed in <see cref="ProcessTestsuiteInformation(IRulesetDA,TestsuiteInformation)"/> method of derived class</param>
        protected abstract void PostUpdateOperation(bool operationStatus, IRulesetDA rulesetDa, TestsuiteInformation processedInformation);

        /// <summary>
        /// Process the information list and call the updation into requested storage manager.
        /// </summary>
        /// <param name="storageManager">Request Storage manager.</param>
        /// <param name="informationList">List of <see cref="TestsuiteInformation"/> object need to be updated.</param>
        /// <returns>Status of the storage update.</returns>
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

            // This is kept so that PostUpdateOperation overrides can reach the same storage.
            this.StorageAccess = storageManager;

            // Unlike create and delete, every entry here must carry a Data dictionary.
            ValidateInputParameters(informationList);

            // Only the first entry is processed. Any further entries are validated but otherwise
            // ignored.
            var testsuiteInformation = informationList.FirstOrDefault();

            if (testsuiteInformation == null)
            {
                throw new ArgumentException("Information is empty");
            }

            // Get ruleset first
            RulesetDA rulesetDa = m_Cache.ContainsItem(testsuiteInformation.Id) ? (RulesetDA)m_Cache[testsuiteInformation.Id] : null;
            // The entry's Id is the ruleset's own Id. A ruleset that is not in the cache throws
            // before storage is touched.
            if (rulesetDa == null)
            {
                throw new ArgumentException("Ruleset object is not available in the cache");
            }

            // Get the data which required for updation
            var processedDictionary = ProcessTestsuiteInformation(rulesetDa, testsuiteInformation);

            // finally update the corresponding data.
            // updation will be called from base class
            var operationStatus = storageManager.Update(rulesetDa.Id, this.UpdateUtility.CreateProcessedTestsuiteInformation(
                                                          processedDictionary.ToDictionary(x => x.Key, y => y.Value),
                                                          testsuiteInformation), ParentObject);

            // update the object with processed results
            testsuiteInformation.Data = processedDictionary;

            // Data has already been replaced by the processed dictionary, so overrides read the
            // processed values. This call is made even when the storage update failed, so each
            // override decides for itself how to treat a failed update.
            PostUpdateOperation(operationStatus, rulesetDa, testsuiteInformation);

            return operationStatus;
        }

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
