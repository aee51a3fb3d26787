/*
 * Loads the system-test testcase domain objects under a tree node through the load-testcase
 * workflow and returns them through an out list.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    /// <summary>
    /// Workflow interface
    /// </summary>
    [CLSCompliant(false)]
    public class LoadTestcase
    {
        /// <summary>
        /// Executes <see cref="IWorkflow"/> for the load testcase workflow
        /// </summary>
        /// <param name="session">Session to use</param>
        /// <param name="parentBrowsable">Tree node of interest</param>
        /// <param name="testcaseDoCollection">list of loaded testcases</param>
        /// <returns>true if workflow has been executed successfully, false else</returns>
        public bool Load(ISessionInformation session, IBrowsable parentBrowsable, out List<ISystemTestcaseDO> testcaseDoCollection)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException("parentBrowsable");
            }

            var workflowManager = session.WorkflowManager;
            var platformWrapper = new PlatformWrapper(parentBrowsable);
            var workflow = workflowManager.GetWorkflow("Testsuite.SystemTest.LoadTestcase");
            // The workflow gets a single empty record; the parent browsable in the platform
            // wrapper is its only input.
            var testsuiteInformation = new TestsuiteInformation();

            var workFlowResult = workflow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false);
            if (workFlowResult.Status == Base.BL.Workflow.Internal.Status.Success)
            {
                // On success the result is cast to the testcase list, and the cast throws if the
                // result has another type.
                testcaseDoCollection = (List<ISystemTestcaseDO>)workFlowResult.Result;
                return true;
            }

            // On failure callers get an empty list instead of null.
            testcaseDoCollection = new List<ISystemTestcaseDO>();
            return false;
        }
    }
}
