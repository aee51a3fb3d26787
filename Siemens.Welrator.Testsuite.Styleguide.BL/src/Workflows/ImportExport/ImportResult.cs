using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Struct which holds information about the rulesets affected by an import.
    /// </summary>
    internal struct ImportResult
    {
        /// <summary>
        /// Ids of rulesets which already existed in the testsuite database and were overwritten while importing.
        /// </summary>
        internal List<string> UpdatedRulesetIds;

        /// <summary>
        /// Rulesets which were newly created in the testsuite database while importing.
        /// </summary>
        internal List<IRulesetDO> CreatedRulesets;
    }
}
