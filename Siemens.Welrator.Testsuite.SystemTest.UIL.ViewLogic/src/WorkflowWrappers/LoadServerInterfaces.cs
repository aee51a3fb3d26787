/*
 * Runs the workflow that reads server-interface XML for a set of testcases. It converts the
 * testcases' execution scopes into a single record with WorkflowUitility and runs the workflow
 * without a browsable context.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Utility;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;


namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    class LoadServerInterfaces
    {

        /// <summary>
        /// Returns the raw workflow result, so the caller has to check its Status. An
        /// InvalidOperationException from the scope conversion passes through to the caller.
        /// </summary>
        public IWorkflowResult ExecuteLoadServerInterfaces(ISessionInformation session, List<IBrowsable> testcaseBrowsables)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
			var workflow = session.WorkflowManager.GetWorkflow("Testsuite.SystemTest.ReadServerInterfacesXml");

            WorkflowUitility workFlowUtility = new WorkflowUitility();
            TestsuiteInformation testsuiteInformation = workFlowUtility.ConvertBrowsableToTestsuiteInformationOfScopeData(testcaseBrowsables);

            return workflow.Execute(new PlatformWrapper(null), new List<TestsuiteInformation>() { testsuiteInformation }, false);
        }
    }
}
