/*
 * Runs the "Testsuite.Ruleset.RefreshScope" workflow for the ruleset behind a browsable. The
 * workflow input is one TestsuiteInformation carrying the ruleset domain object's Id. When an
 * update is requested, that input also becomes a "Testsuite.Update" command that sets Scope to an
 * empty string, together with an undo description. The parent browsable, wrapped in a
 * PlatformWrapper, serves as the workflow's data context. The method returns true only if the
 * workflow was found and its result status is Success.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices.DomainLogic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler
{
    /// <summary>
    /// This class encapsulates all functionality to refresh scope for rule set.
    /// </summary>
    internal class RulesetScopeHandler
    {
        /// <summary>
        /// Refresh scope for ruleset
        /// </summary>
        /// <param name="rulesetBrowsable">The ruleset browsable</param>
        /// <param name="isUpdateRequired">if scope update is required or only refresh</param>
        /// <param name="session">The current session</param>
        /// <returns>true, if workflow execution succeed</returns>
        internal bool RefreshScope(IBrowsable rulesetBrowsable, bool isUpdateRequired, SessionInformation session)
        {
            if (rulesetBrowsable == null)
            {
                throw new System.ArgumentNullException("rulesetBrowsable");
            }

            if (session == null)
            {
                throw new System.ArgumentNullException("session");
            }

            // The domain object supplies the Id, and the parent browsable becomes the context in
            // which the workflow runs.
            IRulesetDO rulesetDomainObject = rulesetBrowsable.GetService<IRulesetDO>();
            IBrowsable parentBrowsable = rulesetBrowsable.GetService<Base.UIL.Component.Browsable.ParentBrowsable>().Parent;
            IWorkflow workflowRulesetRefreshScope = session.WorkflowManager.GetWorkflow("Testsuite.Ruleset.RefreshScope");
            IPlatformWrapper inputDataContext = new PlatformWrapper(parentBrowsable);

            TestsuiteInformation inputInformation = new TestsuiteInformation
            {
                Id = rulesetDomainObject.Id,
                Data = new Dictionary<string, object>()
            };

            // Without an update, Data stays empty and no CommandId is set, so the workflow
            // receives only the ruleset Id.
            if (isUpdateRequired)
            {
                inputInformation.CommandId = "Testsuite.Update";
                inputInformation.Data.Add("Scope", string.Empty);
                // The undo entry points at the "Undo_Update" resource in the Resources type's
                // assembly, with an empty string as its supported value.
                inputInformation.UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_Update",
                    ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new object[] { string.Empty }
                };
            }

            // If GetWorkflow returned null, the null-conditional operator leaves workflowResult
            // null and the method returns false instead of throwing.
            IWorkflowResult workflowResult = workflowRulesetRefreshScope?.Execute(inputDataContext, new List<TestsuiteInformation> { inputInformation }, false);
            return null != workflowResult && Status.Success == workflowResult.Status;
        }
    }
}
