/*
 * Renames a cached ruleset through the UpdateRuleset update sequence. The request must carry a
 * Name entry, the whole data dictionary is written to storage, and the cached ruleset is renamed
 * only when that write succeeds.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update
{
    internal class UpdateRulesetForName : UpdateRuleset
    {
        public UpdateRulesetForName(IPlatformWrapper parentObject, string cacheName) : base(parentObject, cacheName) { }

        /// <summary>
        /// Returns a new dictionary with the same entries; the base class stores it as the item's
        /// Data, which is where PostUpdateOperation reads Name from.
        /// </summary>
        protected override Dictionary<string, object> ProcessTestsuiteInformation(IRulesetDA rulesetDa, TestsuiteInformation testsuiteInformation)
        {
            if (!testsuiteInformation.Data.ContainsKey("Name"))
            {
                throw new ArgumentException("Test suite information doesn't have required information");
            }

            return testsuiteInformation.Data.ToDictionary(x => x.Key, y => y.Value);
        }

        /// <summary>
        /// A failed write leaves the cached name unchanged.
        /// </summary>
        protected override void PostUpdateOperation(bool operationStatus, IRulesetDA rulesetDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }

            ((RulesetDA)rulesetDa).UpdateName(processedInformation.Data["Name"].ToString(), EventContext.WorkflowExecution);
        }
    }
}
