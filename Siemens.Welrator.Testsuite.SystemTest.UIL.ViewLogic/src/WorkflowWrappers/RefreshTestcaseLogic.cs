/*
 * Runs the refresh workflow for the given scope data, then shows the outcome to the user. The
 * scope list is stored under the same "ScopeDatas" key that WorkflowUitility uses.
 */
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;

using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;

using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
   internal class RefreshTestcaseLogic
    {
        /// <summary>
        /// session is not checked and is used right away. The result is shown before the status is
        /// returned, so failures are displayed too.
        /// </summary>
        public bool ExecuteWorkflow(ISessionInformation session, List<IBrowsable> testcaseBrowsables, List<ScopeData> listScopeData)
        {
            var workflowManager = session.WorkflowManager;
            var platformWrapper = new PlatformWrapper(null);
            var workflow = workflowManager.GetWorkflow("Testsuite.SystemTest.RefreshTestcase");
            var testsuiteInformation = new TestsuiteInformation();
            testsuiteInformation.Data.Add("ScopeDatas", listScopeData);
            var workFlowResult = workflow.Execute(platformWrapper, new List<TestsuiteInformation> {testsuiteInformation}, false);
            LogSuccessMsgInGeneralTab(testcaseBrowsables, workFlowResult);
            return (workFlowResult.Status == Base.BL.Workflow.Internal.Status.Success);            
        }
        
        /// <summary>
        /// Despite its name, this runs for every outcome. If the workflow result is not a list of
        /// OPC UA folder reader result collections, the `as` cast passes null to DisplayResult.
        /// </summary>
        private void LogSuccessMsgInGeneralTab(List<IBrowsable> selectedBrowsables, IWorkflowResult workflowResult)
        {
            var displayLoadServerInterfaceResult = new DisplayLoadServerInterfaceResult();
            displayLoadServerInterfaceResult.DisplayResult(workflowResult.Result as List<ICollection<IOpcuaFolderReaderResult>>, selectedBrowsables);
        }
    }
}
