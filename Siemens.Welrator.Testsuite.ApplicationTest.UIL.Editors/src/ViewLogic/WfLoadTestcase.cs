using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
    /// <summary>
    /// Loads the test cases under a parent browsable through the
    /// "Testsuite.ApplicationTest.LoadTestcase" workflow.
    /// </summary>
    class WfLoadTestcase
    {
        #region Internal Members

        #region Methods

        /// <summary>
        /// Load testcase(via workflow) from ProjectNode on opening document
        /// </summary>
        /// <param name="session">Session information for executing the workflow</param>
        /// <param name="parentBrowsable">The parent browsable of the test cases</param>
        /// <param name="testcaseDoCollection">testcase DO collection for having consitency with the root DO to use it in client side</param>
        /// <returns>Whether the execution of workflow passes or fails</returns>
        internal Boolean Load(ISessionInformation session, IBrowsable parentBrowsable,
            out List<ITestcaseDO> testcaseDoCollection)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException("parentBrowsable");
            }

            //Allocating workflow manager instance
            IWorkflowManager workFlowManagerInstance = session.WorkflowManager;
            IPlatformWrapper parentDomain = new PlatformWrapper(parentBrowsable);

            //Allocating calling workflow
            IWorkflow workFlow = workFlowManagerInstance.GetWorkflow("Testsuite.ApplicationTest.LoadTestcase");
            // An empty information object is sent, so the workflow works only from the parent
            // domain.
            TestsuiteInformation testsuiteInfo = new TestsuiteInformation();

            //Executing workflow
            IWorkflowResult result = workFlow.Execute(parentDomain, new List<TestsuiteInformation> { testsuiteInfo }, false);
            // On any status other than Sucess, callers get an empty list rather than null,
            // together with false.
            if (result.Status == Status.Sucess)
            {
                testcaseDoCollection = (List<ITestcaseDO>)result.Result;
                return true;
            }
            testcaseDoCollection = new List<ITestcaseDO>();
            return false;
        }
        #endregion
        #endregion
    }
}
