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
    /// Represents the AdditionalProperty paste command
    /// </summary>
    internal class PasteAdditionalProperty : IOperation
    {
        private readonly Cache<IRulesetDA> m_Cache = null;
        private readonly IPlatformWrapper m_PlatformObject = null;

        public PasteAdditionalProperty(IPlatformWrapper parentObject, string cacheName)
        {
            m_PlatformObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        /// <summary>
        /// This function creates AdditionalPropertyDA based on the AdditionalPropertyDo and adds
        /// to the target RuleDA
        /// </summary>
        /// <param name="storageManager">storage manager pointing to the right layer</param>
        /// <param name="informationList">list of information </param>
        /// <returns>list of pasted additional properties, or null if the storage update failed</returns>
        public object Execute(Base.DAL.StorageAccess.Internal.IStorageAccess storageManager, List<TestsuiteInformation> informationList)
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

            // Results are collected only for target rules that had no additional property. A
            // target that already has one is skipped silently: nothing is saved for it and nothing
            // is returned for it.
            var copiedAdditionalPropertyDaList = new List<IAdditionalPropertyDA>();
            // Each entry must name the source ruleset, rule and additional property. Only the
            // presence of these keys is checked before they are used.
            foreach (var information in informationList)
            {
                // Validating the information
                ValidateInformation(information);

                // Get the target RuleSet object
                RulesetDA targetRulesetDa = m_Cache.Values.Find(x => x.Id == information.ParentId) as RulesetDA;
                // Each entry resolves its own target ruleset from its ParentId, so one call can
                // paste into several rulesets.
                if (targetRulesetDa == null)
                {
                    throw new ArgumentException("Target Ruleset object is not available in the cache");
                }

                // Search for the target Rule object in the cache
                RuleDA targetRuleDa = targetRulesetDa.Rules.Find(x => x.Id == information.Id) as RuleDA;

                // Target Rule object is not found in the cache
                if (targetRuleDa == null)
                {
                    throw new ArgumentException("Target Rule object is not available in the cache");
                }

                // check with target rule additionalproperty
                if (targetRuleDa.AdditionalProperties.Count < 1)
                {
                    // get the first copied element and change the additionalpropertyid
                    var copiedAdditionalPropertyElement = ValidateAndGetCopiedAdditionalProperty(information);

                    // Get the target XELement to insert the additionalproperty element
                    XElement targetRuleElement = ConvertUtility.GetRuleXElementFromRulesetXElement(targetRulesetDa.RulesetElement, targetRuleDa.Id);

                    // Add the additionalproperty element to target rule element
                    targetRuleElement.Add(copiedAdditionalPropertyElement);

                    // Replace the targetRuleElement with the new updated ruleset
                    information.Data.Clear();

                    // This copy of the ruleset XML, with the extended rule put back in, is what
                    // storage receives and what the cached ruleset takes over after a successful
                    // save.
                    XElement rulesetElement = new XElement(targetRulesetDa.RulesetElement);

                    ConvertUtility.ReplaceRuleElement(rulesetElement, targetRuleElement, targetRuleDa.Id);

                    // Data was cleared above, so "Rules" is the only key storage receives. The
                    // paste source keys are not sent.
                    information.Data.Add("Rules", rulesetElement);

                    information.UndoDescription = new UndoDescription
                    {
                        ResourceId = information.UndoDescription.ResourceId,
                        ResourceAssembly = information.UndoDescription.ResourceAssembly,
                        TypeName = information.UndoDescription.TypeName,
                        SupportedValues = information.UndoDescription.SupportedValues
                    };

                    // update storage
                    if (!storageManager.Update(information.ParentId, information, m_PlatformObject))
                    {
                        // A failed save returns null rather than the partial list. Targets pasted
                        // earlier in this call stay saved and cached.
                        return null;
                    }

                    // convert the additonal property element to AdditionalProperty and Add the additionalproperty to target rule
                    var copiedAdditionalPropertyDa = ConvertUtility.CreateAdditionalPropertyDaFromAdditionalPropertyElement(copiedAdditionalPropertyElement);
                    // The DA is built from the copied element, so it carries the new id that was
                    // saved, not the source id.
                    targetRuleDa.AddAdditionalProperty(copiedAdditionalPropertyDa);

                    targetRulesetDa.UpdateRulesetElement(rulesetElement);

                    copiedAdditionalPropertyDaList.Add(copiedAdditionalPropertyDa);
                }
            }

            return copiedAdditionalPropertyDaList;
        }

        private static void ValidateInformation(TestsuiteInformation information)
        {
            if (!information.Data.ContainsKey("PasteSourceRulesetId"))
            {
                throw new ArgumentException("PasteSourceRulesetId data not available in the information");
            }

            if (!information.Data.ContainsKey("PasteSourceRuleId"))
            {
                throw new ArgumentException("PasteSourceRuleId data not available in the information");
            }

            if (!information.Data.ContainsKey("PasteSourceAdditionalPropertyId"))
            {
                throw new ArgumentException("PasteSourceAdditionalPropertyId data not available in the information");
            }
        }

        /// <summary>
        /// The source may lie in any cached ruleset. A missing source ruleset, rule or additional
        /// property each throws ArgumentException before any XML is read.
        /// </summary>
        private XElement ValidateAndGetCopiedAdditionalProperty(TestsuiteInformation information)
        {
            // Search for the Source Ruleset object in the cache
            RulesetDA sourceRulesetDa = m_Cache.Values.Find(x => x.Id == information.Data["PasteSourceRulesetId"].ToString()) as RulesetDA;
            if (sourceRulesetDa == null)
            {
                throw new ArgumentException("Source Ruleset object is not available in the cache");
            }

            // Search for the source Rule object in the cache
            RuleDA sourceRuleDa = sourceRulesetDa.Rules.Find(x => x.Id == information.Data["PasteSourceRuleId"].ToString()) as RuleDA;

            // Source Rule object is not found in the cache
            if (sourceRuleDa == null)
            {
                throw new ArgumentException("Source Rule object is not available in the cache");
            }

            // Check if copy source additionalproperty container contains the object with given id
            string copyAdditionalPropertyDaId = information.Data["PasteSourceAdditionalPropertyId"].ToString();
            if (sourceRuleDa.AdditionalProperties.All(x => x.Id != copyAdditionalPropertyDaId))
            {
                throw new ArgumentException("Source additional property object is not available in the cache");
            }
            var sourceAdditionalPropertyElement = ConvertUtility.GetAdditionalPropertyElementFromRuleElement(ConvertUtility.GetRuleXElementFromRulesetXElement(sourceRulesetDa.RulesetElement, sourceRuleDa.Id), copyAdditionalPropertyDaId);

            // Create a Deep copy of AdditionalProperty element
            var copiedAdditionalPropertyElement = new XElement(sourceAdditionalPropertyElement);

            // Change the AdditionalProperty Id to new Guid
            UpdateCopiedAdditionalPropertyId(copiedAdditionalPropertyElement);

            // The returned element is a deep copy with its own id, so the source rule's XML keeps
            // its original element unchanged.
            return copiedAdditionalPropertyElement;
        }

        /// <summary>
        /// Assigning new GUID to the copied additional property id. All the AdditionalProeprty in the ruleset hould be unique to avoid duplication loading
        /// </summary>
        /// <param name="sourceAdditionalPropertyElement">copied additional property element</param>
        private static void UpdateCopiedAdditionalPropertyId(XElement sourceAdditionalPropertyElement)
        {
            // Find the Id attribute Node from copied AdditionalProperty XElement
            XAttribute idAttribute = sourceAdditionalPropertyElement.Attribute("Id");
            // Without an Id attribute, the copy is pasted with its attributes unchanged. Otherwise
            // a fresh id keeps it distinct even when pasting into the source's own ruleset, where
            // the old id would appear twice.
            if (idAttribute != null)
            {
                // reset the value with new unique GUID
                idAttribute.Value = XmlUtility.GetUniqueIdGuid().ToString();
            }
        }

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
