/*
 * Converts between browsing objects and workflow data. The first method builds one
 * TestsuiteInformation per selected ruleset, carrying the ruleset's domain-object id and the
 * payload's first file path. The second copies each additional property of a rule into its own
 * key/value dictionary. The class keeps no state.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities;

#endregion

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities
{
    /// <summary>
    /// Defines all namespace level methods to convert 
    /// from TestsuiteInformation -> Browsables etc.
    /// and format -> properties.
    /// </summary>
    internal class DataConverters
    {
        /// <summary>
        /// The payload is validated before the ruleset list.
        /// </summary>
        internal List<TestsuiteInformation> ConvertBrowsablesToTestsuiteInformations(List<IBrowsable> selectedRulesets, Base.UIL.ImportExport._Interfaces.IImportExportPayload payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }
            if (selectedRulesets == null)
            {
                throw new ArgumentNullException("selectedRulesets");
            }

            List<TestsuiteInformation> tsiList = new List<TestsuiteInformation>();

            foreach (IBrowsable ibrowsable in selectedRulesets)
            {
                TestsuiteInformation tsi = new TestsuiteInformation();
                // For a browsable that does not provide IDomainObject, both the Id and the
                // "Ruleset.DomainObjectID" entry become null.
                IDomainObject idomainObj = ibrowsable.GetService<IDomainObject>();
                tsi.Id = idomainObj?.Id;

                tsi.Data = new Dictionary<string, object>();
                // Every entry gets the same first file path; if the payload has no paths, the
                // value is null.
                tsi.Data.Add("FileName", payload.FilePath.FirstOrDefault());
                tsi.Data.Add("Ruleset.DomainObjectID", idomainObj?.Id);
                tsiList.Add(tsi);
            }

            return tsiList;
        }

        internal IList<Dictionary<string, object>> GetAdditionalPropertyDicFromRuleDO(IRuleDO rule)
        {
            List<Dictionary<string, object>> filterDefinitionValueDictionary = new List<Dictionary<string, object>>();

            foreach (IAdditionalPropertyDO filterDefinalValue in rule.AdditionalProperties)
            {
                var filterDefinitionDictionary = new Dictionary<string, object>();

                foreach (var item in filterDefinalValue.Attributes)
                {
                    // Assigning through the indexer means a repeated key keeps its last value
                    // instead of throwing, as Add would.
                    filterDefinitionDictionary[item.Key] = item.Value;
                }

                // Produces one dictionary per additional property, in the order the rule
                // enumerates them.
                filterDefinitionValueDictionary.Add(filterDefinitionDictionary);
            }

            return filterDefinitionValueDictionary;
        }
    }
}
