/*
 * Updates attributes of one or more rules that share a ruleset. Execute works on a copy of the
 * ruleset XML: for each item it finds the rule, applies each data entry through ConvertUtility and
 * swaps the edited rule element into the copy, collecting changed and removed attributes for each
 * rule. One storage update then writes the whole copy. The cached ruleset XML and each rule's
 * attributes are updated only on success, so any early false return leaves the cache untouched.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// Updates single rule object.
    /// </summary>
    internal class UpdateRule : IOperation
    {
        private readonly IPlatformWrapper m_ParentObject;
        private readonly Cache<IRulesetDA> m_Cache;

        /// <summary>
        /// Keys of the per-rule dictionary that carries results from the XML pass over to the cache
        /// update after the write.
        /// </summary>
        private const string s_UpdatedAttributes = "UpdatedAttributes";
        private const string s_RuleElement = "RuleElement";
        private const string s_RemovedAttributes = "RemovedAttributes";

        internal UpdateRule(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            // An empty list returns false instead of throwing.
            if (informationList.Count == 0)
            {
                return false;
            }

            // The first item's ParentId selects the ruleset for all items, and every item's rule
            // is searched for only in that ruleset.
            RulesetDA ruleset = (RulesetDA)m_Cache.Values.Find(x => x.Id == informationList[0].ParentId);
            if (ruleset == null)
            {
                return false;
            }

            var rulesElement = new XElement(ruleset.RulesetElement);
            var updatedRuleData = new Dictionary<RuleDA, Dictionary<string, object>>();
            TestsuiteInformation procesedInfo = new TestsuiteInformation();
            foreach (TestsuiteInformation information in informationList)
            {
                RuleDA rule = (RuleDA)ruleset.Rules.Find(x => x.Id == information.Id);
                // A rule missing from that ruleset stops the call before any write, though the
                // Data of items handled before it has already been cleared.
                if (rule == null)
                {
                    return false;
                }

                XElement ruleElement = ConvertUtility.GetRuleXElementFromRulesetXElement(rulesElement, rule.Id);
                var ruleAttributes = new List<RuleAttribute>();
                var removedRuleAttributes = new List<string>();
                string[] removedForKey;
                foreach (var info in information.Data)
                {
                    // The old value comes from the rule's Name for the Name key and otherwise from
                    // its Attributes indexer; a null new value is passed as null.
                    foreach (RuleAttribute ruleAttribute in ConvertUtility.UpdateRuleAttribute(ruleset, info.Key, info.Key == "Name" ? rule.Name : rule.Attributes[info.Key] , info.Value?.ToString(), ruleElement, out removedForKey).RuleAttributes)
                    {
                        ruleAttributes.Add(ruleAttribute);
                    }

                    removedRuleAttributes.AddRange(removedForKey);
                }

                // Clear the Dictionary and update the RulesXml.
                information.Data.Clear();
                ConvertUtility.ReplaceRuleElement(rulesElement, ruleElement, rule.Id);
                // Dictionary.Add throws if the same rule appears in two items.
                updatedRuleData.Add(rule, new Dictionary<string, object> { { s_RuleElement, ruleElement}, { s_UpdatedAttributes, ruleAttributes }, { s_RemovedAttributes, removedRuleAttributes.ToArray() } });
            }

            procesedInfo.Id = ruleset.Id;
            procesedInfo.CommandId = "Testsuite.Update";
            // The write uses the first item's undo description and carries the whole edited
            // ruleset XML under Rules.
            procesedInfo.UndoDescription = informationList[0].UndoDescription;
            procesedInfo.Data.Add("Rules", rulesElement);

            if (!storageManager.Update(procesedInfo.Id, procesedInfo, m_ParentObject))
            {
                return false;
            }

            // The cached XML is replaced only now, after the write has succeeded.
            ruleset.UpdateRulesetElement(rulesElement);
            foreach (KeyValuePair<RuleDA, Dictionary<string, object>> data in updatedRuleData)
            {
                data.Key.UpdateRuleAttribute((List<RuleAttribute>)data.Value[s_UpdatedAttributes], (string[])data.Value[s_RemovedAttributes], EventContext.WorkflowExecution);
            }

            return true;
        }
    }
}
