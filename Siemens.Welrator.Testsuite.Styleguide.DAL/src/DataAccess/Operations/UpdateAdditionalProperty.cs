using System;
using System.Collections.Generic;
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
    /// Represents the additional property update operation
    /// </summary>
    internal class UpdateAdditionalProperty : IOperation
    {
        private readonly IPlatformWrapper m_ParentObject = null;
        private readonly Cache<IRulesetDA> m_Cache = null;
        private const string UpdatedAttributes = "UpdatedAttributes";

        internal UpdateAdditionalProperty(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }


        /// <summary>
        /// This functions updates the AdditionalProperty object
        /// </summary>
        /// <param name="storageManager">storage manager pointing to the right layer</param>
        /// <param name="informationList">list of additional property information to be added</param>
        /// <returns>true / false based on execution result</returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            if (storageManager == null)
            {
                throw new ArgumentNullException("storageManager");
            }

            // An empty list returns false instead of throwing. A missing ruleset, rule or
            // additional property further down also returns false rather than throwing.
            if (informationList.Count == 0)
            {
                return false;
            }

            ValidateInputParameters(informationList);

            // Memory for processing the update consequence calls for additional property.
            var consequenceDataList = new Dictionary<AdditionalPropertyDA, Dictionary<string, object>>();

            // To store the modified rule xml element and update to the storage container
            var targetRuleXelementList = new Dictionary<string, XElement>();
            TestsuiteInformation newInformation = new TestsuiteInformation();


            // The ruleset comes from the first entry's ParentId only, and every entry's rule is
            // searched in it.
            var rulesetDa = m_Cache.Values.Find(x => x.Id == informationList[0].ParentId) as RulesetDA;
            if (rulesetDa == null)
            {
                return false;
            }

            // One copy serves the whole batch: all entries edit it, and it is saved once. An early
            // false return therefore leaves storage and cache unchanged, although the entries'
            // Data may already have lost keys or been cleared.
            XElement rulesetElement = new XElement(rulesetDa.RulesetElement);

            foreach (var information in informationList)
            {
                // Search for the rule object in the ruleset cache
                var ruleDa = rulesetDa.Rules.Find(x => x.Id == information.Id) as RuleDA;
                if (ruleDa == null)
                {
                    return false;
                }

                // get the rule element from rulset element
                XElement ruleElement = ConvertUtility.GetRuleXElementFromRulesetXElement(rulesetElement, ruleDa.Id);

                // Remove the additionalPropertyDoId from the information
                if (!information.Data.TryGetValue("AdditionalPropertyDoId", out var additionalPropertyDaId))
                {
                    throw new InvalidOperationException("Invalid ID associated");
                }

                if (string.IsNullOrEmpty(additionalPropertyDaId.ToString()))
                {
                    throw new ArgumentException("additionalPropertyDaId is invalid");
                }

                information.Data.Remove("AdditionalPropertyDoId");

                // Get the additional property object from the cache
                var additionalPropertyDa = ruleDa.AdditionalProperties.Find(x => x.Id == additionalPropertyDaId.ToString());
                if (additionalPropertyDa == null)
                {
                    return false;
                }

                // Get Modified additional property attributes from information to be updated to the container.
                var updatedAdditionalPropertyAttributes = GetAdditionalPropertyAttributesToBeUpdate(information, additionalPropertyDa, ruleElement);

                // Clear all the data in information to avoid unwanted data being added to storage container
                information.Data.Clear();

                // replace the target rule element with the updated ruleelement
                ConvertUtility.ReplaceRuleElement(rulesetElement, ruleElement, ruleDa.Id);

                // If two entries name the same additional property, Add throws ArgumentException.
                consequenceDataList.Add((AdditionalPropertyDA)additionalPropertyDa, new Dictionary<string, object> { { UpdatedAttributes, updatedAdditionalPropertyAttributes } });

                if (targetRuleXelementList.ContainsKey(ruleDa.Id))
                {
                    targetRuleXelementList[ruleDa.Id] = ruleElement;
                }
                else
                {
                    targetRuleXelementList.Add(ruleDa.Id, ruleElement);
                }
            }

            // Send the updated information to the Storage container
            newInformation.Id = rulesetDa.Id;
            // The batch goes out as one new information object. It carries the ruleset id, the
            // whole edited XML under "Rules", and the first entry's undo description for all the
            // changes.
            newInformation.CommandId = "Testsuite.Update";
            newInformation.UndoDescription = informationList[0].UndoDescription;
            newInformation.Data.Add("Rules", rulesetElement);
            // Storage is written before the cache. On failure, nothing cached is touched.
            if (!storageManager.Update(newInformation.Id, newInformation, m_ParentObject))
            {
                return false;
            }

            // Modify the RuleDA based on the information if the storage update OK
            UpdateDaAfterSucessfulExecution(rulesetDa, rulesetElement, consequenceDataList);
            return true;
        }

        /// <summary>
        /// Collects the modified additional property attribute.
        /// Additional attribite in the information and the additional property DA is compared. 
        /// If the value is changed returns the additioanlPropertyAttribute object.
        /// </summary>
        /// <param name="information">testsuite information object</param>
        /// <param name="additionalPropertyDa">DA of the additional property</param>
        /// <returns>List of changed attributes in the additional property information</returns>
        private ICollection<AdditionalPropertyAttribute> GetAdditionalPropertyAttributesToBeUpdate(TestsuiteInformation information,
                                                            IAdditionalPropertyDA additionalPropertyDa, XElement ruleElement)
        {
            // Every key left in Data is taken as an attribute name, so this must run before Data
            // is cleared. Only changed values are written into ruleElement and returned. If none
            // changed, the list is empty and the ruleset is still saved.
            var updatedAdditionalPropertyAttributes = new List<AdditionalPropertyAttribute>();
            foreach (var informationAdditionalPropertyAttribte in information.Data)
            {
                // A null value is compared as null and stored as null.
                var additionalPropertyattributevalue = informationAdditionalPropertyAttribte.Value?.ToString();

                //If RuleDA's AdditionalProperty value is not same as the info additional property value
                // then take a copy of the current additional property attribute.
                // These properties will be notified to teh Consumers
                if (additionalPropertyDa.Attributes[informationAdditionalPropertyAttribte.Key] != additionalPropertyattributevalue)
                {
                    var updatedAdditionalPropertyAttribute = new AdditionalPropertyAttribute
                    {
                        AttributeName = informationAdditionalPropertyAttribte.Key,
                        AttributeValue = informationAdditionalPropertyAttribte.Value?.ToString()
                    };
                    // update the additionalPropertyElement inside ruleElement
                    ConvertUtility.UpdateAdditionalPropertyAttributeInRuleElement(additionalPropertyDa.Id, updatedAdditionalPropertyAttribute.AttributeName, updatedAdditionalPropertyAttribute.AttributeValue, ruleElement);
                    updatedAdditionalPropertyAttributes.Add(updatedAdditionalPropertyAttribute);
                }
            }
            return updatedAdditionalPropertyAttributes;
        }

        /// <summary>
        /// The ruleset element is replaced first. Then each cached additional property applies its
        /// own changed attributes with EventContext.WorkflowExecution.
        /// </summary>
        private void UpdateDaAfterSucessfulExecution(RulesetDA rulesetDa, XElement rulesetElement, Dictionary<AdditionalPropertyDA, Dictionary<string, object>> additionalPropertyList)
        {
            rulesetDa.UpdateRulesetElement(rulesetElement);
            foreach (var kvp in additionalPropertyList)
            {
                // Sending the consequence message to the consumers.
                kvp.Key.UpdateAdditionalPropertyAttribute((ICollection<AdditionalPropertyAttribute>)kvp.Value[UpdatedAttributes], EventContext.WorkflowExecution);
            }
        }

        /// <summary>
        /// This runs before any lookup, so invalid entries throw before their Data is touched.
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
