/*
 * Pastes test cases. The data access manager runs the Paste operation on the given entries, and
 * each returned record becomes a domain object. The workflow succeeds only when every entry yields
 * one.
 */
using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class PasteTestcase : IWorkflow
    {
        private IDataAccessManager m_DalManager;
        private IDomainObjectManager m_DomainManager;

        internal PasteTestcase(IDataAccessManager dalManager, IDomainObjectManager doManager)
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
			// informationList is required because its Count is the expected number of pasted test
			// cases.
			if (informationList == null)
			{
				throw new ArgumentNullException("informationList");
			}

			var pastedTestcaseList = new List<ITestcaseDO>();
            // The cast expects the data layer to return a List<ITestcaseDA> for Paste.
            foreach (var testcaseItemDA in (List<ITestcaseDA>)m_DalManager.Execute(platformWrapper, TestcaseOperation.Paste, informationList))
            {
                pastedTestcaseList.Add((ITestcaseDO)m_DomainManager.Create(testcaseItemDA));
            }

            // Null domain objects are dropped before counting, so they count as failed pastes.
            pastedTestcaseList.RemoveAll((ITestcaseDO x) => {return x == null;});

            // Example: three entries go in and one Create returns null, so two remain. Since 2 !=
            // 3 the status is Error, yet Result still carries the two pasted test cases.
            var workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = pastedTestcaseList,
                Status = pastedTestcaseList.Count == informationList.Count ? Status.OK : Status.Error
            };

            return workflowResult;
        }
    }
}
