/*
 * Updates a ruleset's scope. The request must carry a Scope entry, its full data dictionary goes
 * to storage, and UpdateUtility.UpdateScope then applies the change.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update
{
    internal class UpdateRulesetForScope : UpdateRuleset
    {
        public UpdateRulesetForScope(IPlatformWrapper parentObject, string cacheName) : base(parentObject, cacheName) { }

        /// <summary>
        /// Returns a copy of all entries, not only Scope; the base class both writes this copy and
        /// stores it back as the item's Data.
        /// </summary>
        protected override Dictionary<string, object> ProcessTestsuiteInformation(IRulesetDA rulesetDa, TestsuiteInformation testsuiteInformation)
        {
            if (!testsuiteInformation.Data.ContainsKey("Scope"))
            {
                throw new ArgumentException("Test suite information doesn't have required information");
            }

            return testsuiteInformation.Data.ToDictionary(x => x.Key, y => y.Value);
        }

        /// <summary>
        /// Runs whatever operationStatus is, unlike the name and meta-info updates; StorageAccess
        /// here is the storage manager that the base Execute stored before processing.
        /// </summary>
        protected override void PostUpdateOperation(bool operationStatus, IRulesetDA rulesetDa, TestsuiteInformation processedInformation)
        {
            UpdateUtility.UpdateScope(StorageAccess, processedInformation, ParentObject, rulesetDa);
        }
    }
}
