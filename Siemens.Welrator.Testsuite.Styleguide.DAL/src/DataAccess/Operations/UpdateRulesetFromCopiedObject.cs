/*
 * Overwrites existing cached rulesets with the content of copied objects. Each entry is matched to
 * a ruleset by name, ignoring case. For each entry in turn, storage is updated with the core
 * object. The cached ruleset's rules, scope, MetaInfo and name are then rebuilt from the returned
 * storage data. A failed storage update returns false at once, so entries already processed stay
 * updated, while a missing ruleset throws.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    class UpdateRulesetFromCopiedObject : IOperation
    {
        readonly IPlatformWrapper m_PlatformObject;
        readonly Cache<IRulesetDA> m_Cache = null;

        internal UpdateRulesetFromCopiedObject(IPlatformWrapper parentObject, string cacheName)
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

            foreach (var information in informationList)
            {
                // Each entry must have "Name" in Data; that name is the only key used to find the
                // target ruleset.
                string rulesetName = information.Data["Name"].ToString();
                // Matching is invariant and case-insensitive, and the first match in the cache
                // wins.
                RulesetDA ruleset = (RulesetDA) m_Cache.Values.Find(x => x.Name.ToString().Equals(rulesetName, StringComparison.InvariantCultureIgnoreCase));

                if (ruleset == null)
                {
                    throw new ArgumentException(
                        "Ruleset object to be updated is not available in the cache");
                }

                // The as-cast yields null when Update returns anything other than IStorageData,
                // and that is treated as failure.
                var data = storageManager.UpdateWithCoreObject(ruleset.Id, information,m_PlatformObject) as IStorageData;

                if (data == null)
                {
                    return false;
                }

                // Storage and database API's - Update all properties of Ruleset

                // Update Rules
                var rulesToBeRemoved = new List<IRuleDA>();
                // The new rule set comes entirely from the "Rules" XML returned by storage, not
                // from the entry.
                var rulesToBeAdded = ConvertUtility.CreateRuleDaFromRulesetElement((XElement) data.Attributes["Rules"]);

                // The rules are given the existing ruleset's Id as parent, since they are added to
                // this ruleset.
                foreach (var rule in rulesToBeAdded)
                {
					((RuleDA)rule).SetParentId(ruleset.Id);
                }

                if (ruleset.Rules.Count > 0)
                {
                    // Create list of Ids of all the rules in the ruleset
                    var ids = ruleset.Rules.Select(x => x.Id).ToList();
                    // All current rules are removed by Id, with an empty "Ruleset" element as the
                    // new XML, before the new rules are added; the list is then cleared.
                    ruleset.UpdateRulesetElementByRemovingRules(new XElement("Ruleset"), EventContext.WorkflowExecution, ids);
                    ruleset.Rules.Clear();
                }

                if (rulesToBeAdded.Count > 0)
                {
					// Skipped when storage returns no rules, so the ruleset is left empty.
					ruleset.UpdateRulesetElementByAddingRules((XElement) data.Attributes["Rules"],EventContext.WorkflowExecution, rulesToBeAdded);
                }

                // Update Scope
                ruleset.UpdateScope(ConvertUtility.ConvertStorageDataToScopeDa(data.Scope, ruleset.Id), EventContext.WorkflowExecution);

                // Update MetaInfo
                if (data.Attributes.ContainsKey("MetaInfo"))
                {
                    // MetaInfo is copied only when storage returned it; otherwise the cached value
                    // is kept.
                    var metaInfo = data.Attributes["MetaInfo"].ToString();
                    var attributes = new Dictionary<string, string> {{"MetaInfo", metaInfo}};
                    ruleset.UpdateAttribute(attributes, EventContext.WorkflowExecution);
                }

                // Update Name
                if (!rulesetName.Equals(ruleset.Name, StringComparison.InvariantCulture))
                {
                    // Reached only when the names differ in case, because the lookup ignored case.
                    // For example, a cached "MyRules" updated by an entry named "myrules" is
                    // renamed to "myrules".
                    ruleset.UpdateName(information.Data["Name"].ToString(), EventContext.WorkflowExecution);
                }
           }

            // True only after every entry has been applied.
            return true;
        }

        /// <summary>
        /// Throws ArgumentException whenever ValidationUtility returns a non-empty message.
        /// </summary>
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
