using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// Represents the delete additional property command
    /// </summary>
    internal class DeleteAdditionalProperty : IOperation
    {
        private IPlatformWrapper m_ParentObject;
        private Cache<IRulesetDA> m_Cache = null;

        internal DeleteAdditionalProperty(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        /// <summary>
        /// This function removes the additional property information from the internal cache
        /// </summary>
        /// <param name="storageManager">storage manager pointing to the right layer</param>
        /// <param name="informationList">list of information </param>
        /// <returns>true / false based on execution result</returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            // Validate input parameter null pointers
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            // Need atleast oneinformation object
            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input parameter informationList is empty");
            }

            if (storageManager == null)
            {
                throw new ArgumentNullException("storageManager");
            }

            ValidateInputParameters(informationList);

            // Get updated relevant Ruleset object.
            RulesetDA rulesetDa = m_Cache.Values.Find(x => x.Id == informationList.FirstOrDefault()?.ParentId) as RulesetDA;
            // Only the first entry's ParentId selects the ruleset. Every entry's rule is then
            // searched in that ruleset alone, so all entries are expected to share one parent.
            if (rulesetDa == null)
            {
                throw new ArgumentException("Ruleset object is not available in the cache");
            }

            foreach (var information in informationList)
            {
                // Each entry works on a fresh copy of the cached ruleset XML, so a throw or a
                // failed save leaves the cached element as it was. Each entry is saved as its own
                // storage update.
                XElement rulesetElement = new XElement(rulesetDa.RulesetElement);

                // Search for the rule object in the cache
                RuleDA ruleDa = rulesetDa.Rules.Find(x => x.Id == information.Id) as RuleDA;

                // If rule is not available, exception is raised
                if (ruleDa == null)
                {
                    throw new ArgumentException("Rule object is not available in the Ruleset cache");
                }

                // get the rule xml element from rulsetdo element
                XElement ruleElement = ConvertUtility.GetRuleXElementFromRulesetXElement(rulesetElement, ruleDa.Id);

                // check and remove the additionalPropertyDo Id from the data
                if (!information.Data.TryGetValue("AdditionalPropertyDoId", out var additionalPropertyDaId))
                {
                    throw new InvalidOperationException("Invalid ID associated");
                }

                if (string.IsNullOrEmpty(additionalPropertyDaId.ToString()))
                {
                    throw new ArgumentException("additionalPropertyDaId is invalid");
                }

                information.Data.Remove("AdditionalPropertyDoId");

                
                // Search for the additionalProperty object in the cache
                AdditionalPropertyDA additionalPropertyDa = ruleDa.AdditionalProperties.Find(x => x.Id == additionalPropertyDaId.ToString()) as AdditionalPropertyDA;
                if (additionalPropertyDa == null)
                {
                    throw new ArgumentException("Additional property object is not available in the Rule cache");
                }

                // remove the additionalproperty element from the ruleelement
                ConvertUtility.RemoveAdditionalPropertyElement(ruleElement, additionalPropertyDa.Id);

                // replace the target rule element with the updated ruleelement
                ConvertUtility.ReplaceRuleElement(rulesetElement, ruleElement, ruleDa.Id);

                // upadte the information with new testsuite object
                information.Data.Clear();
                // Data was cleared just above, so storage receives the whole edited ruleset under
                // "Rules" as the only key. The removed property's data is not sent separately.
                information.Data.Add("Rules", rulesetElement);
                information.UndoDescription = new UndoDescription
                {
                    ResourceId = information.UndoDescription.ResourceId,
                    ResourceAssembly = information.UndoDescription.ResourceAssembly,
                    TypeName = information.UndoDescription.TypeName,
                    SupportedValues = information.UndoDescription.SupportedValues
                };

                // Storage is written before the cache. A failed save returns false and leaves this
                // entry's cache untouched, but entries processed earlier stay saved and applied.
                if (!storageManager.Update(information.ParentId, information, m_ParentObject))
                {
                    return false;
                }

                // remove the additionalproperty in the ruleda
                var additionalPropertyDas = new List<string>() { additionalPropertyDa.Id };
                // The cached rule loses the property only after the save succeeded, so within this
                // method the cache does not run ahead of storage.
                ruleDa.UpdateRuleByRemovingAdditionalProperty(additionalPropertyDas, EventContext.WorkflowExecution);

                // update the ruleset with the updated element
                rulesetDa.UpdateRulesetElement(rulesetElement);
            }

            return true;
        }

        /// <summary>
        /// All entries are validated before the loop starts. The collected error text becomes a
        /// single ArgumentException, so nothing is changed if any entry fails.
        /// </summary>
        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            var errors = ValidationUtility.ValidateInformationList(informationList, false, false);
            if (!string.IsNullOrEmpty(errors))
            {
                throw new ArgumentException(errors);
            }
        }
    }
}
