/*
 * Adds new rules to cached rulesets and saves them to storage. For each information item, Execute
 * finds the ruleset in the cache by the item's Id and builds a rule element through
 * SetDefaultRuleConfiguration from the item's Type and Name. It appends that element to a copy of
 * the ruleset XML and writes the copy to storage under the "Rules" key. The new rule object and
 * the copied XML go into the cached ruleset only after storage reports success, so a failed write
 * leaves that ruleset's cached state as it was.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    internal class CreateRule : IOperation
    {
        /// <summary>
        /// Passed to every storage Update call as the parent object.
        /// </summary>
        private IPlatformWrapper m_ParentObject;
        /// <summary>
        /// Ruleset cache obtained from CacheProvider.Instance by the cache name given to the
        /// constructor; rulesets are looked up here and changed only after a successful write.
        /// </summary>
        private Cache<IRulesetDA> m_Cache;

        internal CreateRule(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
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

            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input information list is empty");
            }

            ValidateInputParameters(informationList);
            var output = new List<IRuleDA>();

            foreach (var information in informationList)
            {
                // The item's own Id names the ruleset, not its ParentId; a ruleset missing from
                // the cache ends the whole call with an exception.
                RulesetDA ruleset = (RulesetDA)m_Cache.Values.Find(x => x.Id == information.Id);
                if (ruleset == null)
                {
                    throw new ArgumentException("Ruleset object is not available in the cache");
                }

                // Existing rule names go to the rule builders along with the optional user-defined
                // name, and the builders report the chosen name back through ruleName.
                var ruleNames = ruleset.Rules.Select(x => x.Name).ToList();
                string userDefinedName = string.Empty;
                if (information.Data.ContainsKey("Name"))
                {
                    userDefinedName = information.Data["Name"].ToString();
                }

                string ruleName = string.Empty;
                XElement rule = SetDefaultRuleConfiguration(information, userDefinedName, ruleNames, ref ruleName);

                // Clear the Dictionary and update the Rulset Xml.
                information.Data.Clear();
                // The XElement copy constructor makes a deep copy, so adding the rule here leaves
                // the cached ruleset XML untouched until storage succeeds.
                var rulesetElement = new XElement(ruleset.RulesetElement);
                rulesetElement.Add(rule);
                information.Data.Add("Rules", rulesetElement);

                // Undo description of the Create operation.
                information.UndoDescription = new UndoDescription
                {
                    ResourceId = information.UndoDescription.ResourceId,
                    ResourceAssembly = information.UndoDescription.ResourceAssembly,
                    TypeName = information.UndoDescription.TypeName,
                    SupportedValues = new object[] { ruleName }
                };

                // On a failed write the call returns null at once; rulesets handled by earlier
                // items keep the rules already added to them.
                if (!storageManager.Update(information.Id, information, m_ParentObject))
                {
                    return null;
                }

                IRuleDA ruleDa = ConvertUtility.CreateRuleDaFromRuleElement(rule);
                ruleset.AddRule(ruleDa);
                ruleset.UpdateRulesetElement(rulesetElement);
                output.Add(ruleDa);
            }

            // Each successful item adds exactly one rule, so this is the rule created for the
            // first item; rules for later items are added to the cache but not returned.
            return output.FirstOrDefault();
        }

        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            string validationResult = ValidationUtility.ValidateInformationList(informationList);
            if (!string.IsNullOrEmpty(validationResult))
            {
                throw new ArgumentException(validationResult);
            }
        }

        /// <summary>
        /// Picks the rule builder from the item's Type value and passes ruleName on as the
        /// builder's out argument. With no Type key or an unknown Type, the default branch returns
        /// an empty element named Ruleset and ruleName keeps the caller's value.
        /// </summary>
        private XElement SetDefaultRuleConfiguration(TestsuiteInformation information, string userDefinedName, List<string> availableNames, ref string ruleName)
        {
            string ruleType = string.Empty;
            if (information.Data.ContainsKey("Type"))
            {
                ruleType = information.Data["Type"].ToString();
            }

            var rule = StyleguideRule.GetObject;
            switch (ruleType)
            {
                case "NameLengthRule":
                    return XmlUtility.CreateRuleXmlElement(rule.NameLengthRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "PrefixSuffixRule":
                    return XmlUtility.CreateRuleXmlElement(rule.PrefixSuffixRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "CasingRule":
                    return XmlUtility.CreateRuleXmlElement(rule.CasingRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "NameContainsRule":
                    return XmlUtility.CreateRuleXmlElement(rule.NameContainsRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "MetaDataRule":
                    return XmlUtility.CreateRuleXmlElement(rule.MetadataRuleElement(information, userDefinedName, availableNames, out ruleName));

                default:
                    return new XElement("Ruleset");
            }
        }
    }
}
