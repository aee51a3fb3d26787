/*
 * Deletes one or more rules from a single cached ruleset. It first writes a copy of the ruleset
 * XML, with those rules taken out, to storage, and only after a successful write changes the
 * cached object. The ruleset comes from the first entry's ParentId, and every entry's Id is looked
 * up among that ruleset's rules. The first entry's Data dictionary is cleared and reused as the
 * storage payload. The result is a boxed bool.
 */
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
    class DeleteRule : IOperation
    {
        readonly IPlatformWrapper m_ParentObject;
        /// <summary>
        /// Resolved by cache name in the constructor; the ruleset found here is the object whose
        /// rules and XML are changed after storage accepts the update.
        /// </summary>
        readonly Cache<IRulesetDA> m_Cache = null;

        internal DeleteRule(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
        }

        public object Execute(IStorageAccess storageAccess,
            List<TestsuiteInformation> informationList)
        {
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input parameter informationList is empty");
            }

            if (storageAccess == null)
            {
                throw new ArgumentNullException("storageAccess");
            }

            // Throws ArgumentException with the returned message whenever ValidationUtility
            // reports a non-empty message.
            ValidateInputParameters(informationList);

            var tempInformation = informationList[0];

            // Only the first entry's ParentId selects the ruleset, so an entry with a different
            // ParentId is still searched for in this ruleset. The cast is needed for RemoveRule
            // and UpdateRulesetElement.
            RulesetDA ruleset = (RulesetDA) m_Cache.Values.Find(x => x.Id == tempInformation.ParentId);
            if (ruleset == null)
            {
                throw new ArgumentException("Ruleset object is not available in the cache");
            }

            // The deletions are made on a copy, so the cached XML stays unchanged if a rule is
            // missing or the storage update fails.
            var rulesetElementForDbUpdate = new XElement(ruleset.RulesetElement);

            var ruleDa = new List<IRuleDA>();
            foreach (var information in informationList)
            {
                // A missing rule throws before storage is touched; removals already made to the
                // copy are then discarded.
                var rule = (RuleDA) ruleset.Rules.Find(x => x.Id == information.Id);

                if (rule == null)
                {
                    throw new ArgumentException(
                        "Rule object is not available in the Ruleset cache");
                }
                ConvertUtility.RemoveRuleElement(rulesetElementForDbUpdate, rule.Id);
                ruleDa.Add(rule);
            }

            // This mutates the caller's first entry. Its Data holds only the edited ruleset XML
            // under "Rules" when passed to Update.
            tempInformation.Data.Clear();
            tempInformation.Data.Add("Rules", rulesetElementForDbUpdate);

            if (!storageAccess.Update(tempInformation.ParentId, tempInformation, m_ParentObject))
            {
                // On failure the cache is left as it was.
                return false;
            }

            // Cached rules are removed only after storage has accepted the new XML, so cache and
            // storage stay in step.
            foreach (var rule in ruleDa)
            {
                ruleset.RemoveRule((IRuleDA) rule);
            }

            // Replaces the cached XML with the edited copy so that it matches the reduced rule
            // list.
            ruleset.UpdateRulesetElement(rulesetElementForDbUpdate);

            return true;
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
