/*
 * Asks the data access manager, through the UniqueNameCheck operation, whether a test case name is
 * unique. The answer is reported only through the workflow status, and Result stays null.
 */
using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class TestcaseUniqueNameChecker : IWorkflow
    {
        private IDataAccessManager m_DalManager;

        public TestcaseUniqueNameChecker(IDataAccessManager dalManager)
        {
            if (dalManager == null)
            {
                throw new ArgumentNullException("dalManager");
            }

            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // The entries, and with them the name to check, are passed on unchanged. This class
            // does no comparison itself.
            object result = m_DalManager.Execute(platformWrapper, TestcaseOperation.UniqueNameCheck, informationList);
            // OK means the data layer answered true, so callers must read Status, not Result.
            var workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)result ? Status.OK : Status.Error
            };

            return workflowResult;
        }
    }
}
