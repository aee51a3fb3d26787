using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// Copies rules from their source rulesets into a target ruleset under new names and IDs.
    /// Storage is written once for the whole batch, and the cache is written afterwards.
    /// </summary>
    class PasteRule : IOperation
    {
        readonly IPlatformWrapper m_PlatformObject;
        readonly Cache<IRulesetDA> m_Cache = null;

        internal PasteRule(IPlatformWrapper parentObject, string cacheName)
        {
            m_PlatformObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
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

            var pastedRules = new List<XElement>();

            RulesetDA targetRuleset = null;
            XElement targetRulesetXElement = null;
            List<IRuleDA> pastedRuleDA = new List<IRuleDA>();

            // New Rule Name of same Rule can have multiple Rule Copy/Pastes
           var newNameList = new List<string>(); 

            foreach (var information in informationList)
            {

                // Each entry names its target in Data["PastedRulesetID"]. The rule itself is
                // looked up by Id in the source ruleset given by ParentId.
                targetRuleset =
                 (RulesetDA)m_Cache.Values.Find(x => x.Id == (string)information.Data["PastedRulesetID"]);

                if (targetRuleset == null)
                {
                    throw new ArgumentException("Target Ruleset object is not available in the cache");
                }

                RulesetDA sourceRuleset =
                 (RulesetDA)m_Cache.Values.Find(x => x.Id == information.ParentId);

                if (sourceRuleset == null)
                {
                    throw new ArgumentException("Source Ruleset object is not available in the cache");
                }

                var rule = (RuleDA)sourceRuleset.Rules.Find(x => x.Id == information.Id);
                if (rule == null)
                {
                    throw new ArgumentException(
                        "Rule(s) object is not available in the Source Ruleset cache");
                }

                var ruleXElement = ConvertUtility.GetRuleXElementFromRulesetXElement(sourceRuleset.RulesetElement, rule.Id);

                // Create List of all Rule names present in Destination Ruleset and new ones
                var tobeUniqueRuleNameList = targetRuleset.Rules.Select(x => x.Name).ToList();
                // Names given earlier in this batch count as taken, so pasting the same rule twice
                // yields two different names.
                tobeUniqueRuleNameList.AddRange(newNameList);

                string copiedRuleName = rule.Name;

                // Unqiue Name when same rule is copied and pasted in the Ruleset
                // Rule Copy Paste has no concept of copy_1, copy_2 ... etc. 
                // Name can't be the same in the Ruleset as rules is defined by Name.
                string newRuleName = Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration.StyleguideRule.GetObject.GenerateRuleName(
                    string.Empty, copiedRuleName, tobeUniqueRuleNameList);

                // Update the pasted Rule Name
                ConvertUtility.UpdateRuleXmlAttribute(ruleXElement, "Name", newRuleName);

                // Update the Rule with the new Rule ID, so that the Cache can add the data
                // New Rule ID can be passed to the generator so that the Scope can be generated
                // Scope will use the Rule ID
                ConvertUtility.UpdateRuleXmlAttribute(ruleXElement, "ID", XmlUtility.GetUniqueIdGuid().ToString());

                // Keep adding the new names of the rule to the list
                // Rule names can then be unique
                newNameList.Add(newRuleName);

                // The target element is copied once and collects every pasted rule, so storage
                // gets a single update holding all of them.
                if (targetRulesetXElement == null)
                {
                    targetRulesetXElement = new XElement(targetRuleset.RulesetElement);     
                }
                targetRulesetXElement.Add(ruleXElement);

                pastedRules.Add(ruleXElement);
            }

            if (targetRuleset == null)
            {
                throw new NotSupportedException("Target Ruleset object is not available in the cache");
            }

            // The first entry carries the update: its Data is cleared and then holds only the new
            // target ruleset element.
            var tempInformation = informationList[0];

            tempInformation.Data.Clear();
            tempInformation.Data.Add("Rules", targetRulesetXElement);

            if (!storageManager.Update(targetRuleset.Id, tempInformation, m_PlatformObject))
            {
                // Null, not false, signals a failed storage update. The cache is left unchanged.
                return null;
            }

            foreach (var ruleElement in pastedRules)
            {
                // Rule objects are built from the edited elements, so they carry the new names and
                // IDs.
                var pastedRule = ConvertUtility.CreateRuleDaFromRuleElement(ruleElement);

                targetRuleset.AddRule(pastedRule);
                pastedRuleDA.Add(pastedRule);
            }

            // The cached element is replaced only after storage accepted the new one.
            targetRuleset.UpdateRulesetElement(targetRulesetXElement);
            
            return pastedRuleDA;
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
