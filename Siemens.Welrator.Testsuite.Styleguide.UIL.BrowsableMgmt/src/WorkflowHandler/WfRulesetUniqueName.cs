/*
 * Asks the "Testsuite.RulesetName.UniqueCheck" workflow to check a proposed name for a ruleset.
 * The input is one TestsuiteInformation holding the ruleset's ParentId, its Id and the name under
 * "Name", marked as a "Testsuite.Update" command with an "Undo_Update" undo description. The
 * workflow result is returned unchanged, so the caller must read its status.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler
{
    internal class WfRulesetUniqueName
    {
        internal IWorkflowResult Unique(ISessionInformation session, IDomainObject rulesetDomainObject, string nameValue)
        {
            if (session == null)
            {
                throw new System.ArgumentNullException("session");
            }

            if (rulesetDomainObject == null)
            {
                throw new System.ArgumentNullException("rulesetDomainObject");
            }

            // An empty name is rejected as well, also with ArgumentNullException.
            if (string.IsNullOrEmpty(nameValue))
            {
                throw new System.ArgumentNullException("nameValue");
            }

            // The data context wraps null, so the only ruleset information the workflow receives
            // is the ParentId and Id in the input.
            IPlatformWrapper inputDataContext = new PlatformWrapper(null);
            IWorkflow worfklowRulesetUniqueName = session.WorkflowManager.GetWorkflow("Testsuite.RulesetName.UniqueCheck");
            var inputData = new TestsuiteInformation
            {
                ParentId = rulesetDomainObject.ParentId,
                Id = rulesetDomainObject.Id,
                Data = new Dictionary<string, object> { { "Name", nameValue } },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_Update",
                    ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new object[] { string.Empty }
                },
                CommandId = "Testsuite.Update"
            };
            // The final false argument matches the one passed in the refresh-scope call.
            return worfklowRulesetUniqueName.Execute(inputDataContext, new List<TestsuiteInformation> { inputData }, false);
        }
    }
}
