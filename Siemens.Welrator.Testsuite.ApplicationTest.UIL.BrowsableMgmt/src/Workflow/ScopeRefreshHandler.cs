/*
 * Runs the "Testsuite.ApplicationTest.RefreshScope" workflow for one testcase and turns its result
 * into a yes or no. The work item carries only the testcase id, empty data and the update command.
 * It is run against a platform wrapper built on the testcase browsable's parent.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow
{
    internal class ScopeRefreshHandler
    {
        internal bool RefreshScope(IBrowsable testBrowsable, ISessionInformation session)
        {
            if (testBrowsable == null) { throw new ArgumentNullException("testBrowsable"); }
            if (session == null) { throw new ArgumentNullException("session"); }
            var testcaseDO = testBrowsable.GetService<ITestcaseDO>();
            var parentbrowsable = testBrowsable.GetService<ParentBrowsable>().Parent;
            var workflow = session.WorkflowManager.GetWorkflow("Testsuite.ApplicationTest.RefreshScope");
            var platformWrapper = new PlatformWrapper(parentbrowsable);
            var testsuiteInformation = new TestsuiteInformation
            {
                Id = testcaseDO.Id,
                Data = new Dictionary<string, object>(),
                CommandId = "Testsuite.Update"
            };

            // When the session has no workflow under that name, the result stays null and the
            // method returns false rather than throwing.
            var workflowResult = workflow?.Execute(platformWrapper, new List<TestsuiteInformation>() { testsuiteInformation });
            // Success is judged by the Unique status, the same value the name-uniqueness check
            // looks for.
            return workflowResult != null && workflowResult.Status.Equals(Base.BL.Workflow.Internal.Status.Unique);

        }
    }
}
