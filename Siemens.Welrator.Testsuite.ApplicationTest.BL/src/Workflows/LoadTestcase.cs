/*
 * Loads test cases for a workflow request. It asks the data access manager for data-access records
 * with the LoadTestcase operation, turns each record into a domain object through the domain
 * object manager, and returns the list as the workflow result. Both managers are injected and
 * required.
 */
using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class LoadTestcase : IWorkflow
    {
        private IDataAccessManager m_DalManager;
        private IDomainObjectManager m_DomainManager;

        internal LoadTestcase(IDataAccessManager dalManager, IDomainObjectManager doManager)
        {
            if (dalManager == null)
            {
                throw new ArgumentNullException("dalManager");
            }

            if (doManager == null)
            {
                throw new ArgumentNullException("doManager");
            }

            m_DalManager = dalManager;
            m_DomainManager = doManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            var testcaseCollection = new List<ITestcaseDO>();
            // The hard cast expects a List<ITestcaseDA> or null. A null result is treated as an
            // empty list below and marks the run as failed.
            var testcaseListDA = (List<ITestcaseDA>)m_DalManager.Execute(platformWrapper, TestcaseOperation.LoadTestcase, informationList);

			foreach (var testcaseItemDA in testcaseListDA ?? new List<ITestcaseDA>())
            {
                // Each Create result is cast to ITestcaseDO, so a domain manager that returns
                // another type throws here.
                testcaseCollection.Add((ITestcaseDO)m_DomainManager.Create(testcaseItemDA));
            }

            var workflowResult = new WorkflowResult(GetType().Name, string.Empty);
            workflowResult.Result = testcaseCollection;
            // Status reflects only whether the data layer returned a list. An empty list gives OK,
            // while null gives Error with an empty Result.
            workflowResult.Status = testcaseListDA != null ? Status.OK : Status.Error;

            return workflowResult;
        }
    }
}
