/*
 * Updates a ruleset's meta information. Only the Author, Version and Comment entries of the
 * request are merged into the ruleset's existing MetaInformation string. The merged result is
 * written to storage under the single key MetaInfo, and after a successful write UpdateUtility
 * applies it to the cached ruleset.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update
{
    /// <summary>
    /// Update Ruleset object for Meta Information
    /// </summary>
    internal class UpdateRulesetForPropertyInfo : UpdateRuleset
    {
        public UpdateRulesetForPropertyInfo(IPlatformWrapper parentObject, string cacheName) : base(parentObject, cacheName)
        {
        }

        /// <summary>
        /// Keys are matched case-sensitively and values are turned into strings. For example, Data
        /// {Author: "A", Name: "N"} becomes {Author: "A"}, while {Name: "N"} alone throws because
        /// nothing is left.
        /// </summary>
        protected override Dictionary<string, object> ProcessTestsuiteInformation(IRulesetDA rulesetDa, TestsuiteInformation testsuiteInformation)
        {
            // Process request only for the attributes that needs to be updated in the Meta Information
            string[] metaInfoAttributes = { "Author", "Version", "Comment" };

            var toUpdatePropInfoData = testsuiteInformation.Data.Where(x => metaInfoAttributes.Contains(x.Key)).ToDictionary(x => x.Key, y => y.Value.ToString());
            if (toUpdatePropInfoData.Count == 0)
            {
                throw new ArgumentException("No Meta information to be updated");
            }

            // Update new PropertyInformation values into the Ruleset's MetaInformation
            string oldPropertyInformation = ((RulesetDA)rulesetDa).MetaInformation;
            string newPropertyInformation = RulesetHandling.UpdatePropertyInformation(oldPropertyInformation, toUpdatePropInfoData);

            // This dictionary replaces the item's Data in the base class, so PostUpdateOperation
            // sees only the MetaInfo entry.
            return new Dictionary<string, object>
            {
                // Process the resultant Ruleset object
                { "MetaInfo", newPropertyInformation }
            };
        }

        /// <summary>
        /// Skipped when storage reported failure, which leaves the cached meta information as it
        /// was.
        /// </summary>
        protected override void PostUpdateOperation(bool operationStatus, IRulesetDA rulesetDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }

            UpdateUtility.UpdateMetaInfo(processedInformation, rulesetDa);
        }
    }
}
