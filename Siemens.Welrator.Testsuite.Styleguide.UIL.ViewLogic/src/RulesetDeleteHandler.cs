/*
 * Deletes rulesets through the "Common.Delete" workflow. It builds one "Testsuite.Delete" entry
 * per browsable, identified by the Id of its IDomainObject service, and runs them together against
 * rootFolder. It returns true only when the workflow reports Success.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{
    /// <summary>
    /// RulesetDeleteHandler class
    /// </summary>
    internal class RulesetDeleteHandler
    {
        /// <summary>
        /// Method to Delete Ruleset
        /// </summary>
        /// <param name="rulesetsTobDeleted">List of browsables to delete</param>
        /// <param name="rootFolder">Location from which ruleset needs to be deleted-Project/Library</param>
        /// <param name="session">Session Information Object</param>
        /// <returns>true if deletion is success else false</returns>
        internal bool DeleteRuleset(IList<IBrowsable> rulesetsTobDeleted, IBrowsable rootFolder, SessionInformation session)
        {
            if (rulesetsTobDeleted == null)
            {
                throw new ArgumentNullException("rulesetsTobDeleted");
            }
            if (rootFolder == null)
            {
                throw new ArgumentNullException("rootFolder");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // The count is read once, so every entry uses the same undo resource:
            // "Undo_DeleteRulesets" for two or more rulesets and "Undo_DeleteRuleset" otherwise.
            // Unlike rule deletion, the supported value is always a single empty string rather
            // than a name or a count.
            int rulesetCount = rulesetsTobDeleted.Count;
            List<TestsuiteInformation> testSuiteInformationList = new List<TestsuiteInformation>();

            foreach (var ruleset in rulesetsTobDeleted)
            {
                // The browsable is asked for the general IDomainObject service, because only its
                // Id is needed.
                var rulesetDO = ruleset.GetService<IDomainObject>();
                testSuiteInformationList.Add(new TestsuiteInformation()
                {
                    Id = rulesetDO.Id,
                    UndoDescription = new UndoDescription()
                    {
                        ResourceId = rulesetCount > 1 ? "Undo_DeleteRulesets" : "Undo_DeleteRuleset",
                        ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                        TypeName = typeof(Resources).FullName,
                        SupportedValues = new[] { string.Empty }
                    },
                    CommandId = "Testsuite.Delete"
                });
            }

            // An empty list does not return early. The workflow still runs with no entries, and
            // its status decides the result.
            var workflow = session.WorkflowManager.GetWorkflow("Common.Delete");
            var platformWrapper = new PlatformWrapper(rootFolder);
            // Any status other than Success is reported as false.
            if (workflow.Execute(
                            platformWrapper,
                            testSuiteInformationList, false).Status != Status.Success)
            {
                return false;
            }

            return true;
        }
    }
}
