/*
 * Refreshes the test case scope by running the RefreshScope operation on the data access manager
 * and turning its boolean answer into the workflow status. No result object is returned.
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
    internal class RefreshScope : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;
        public RefreshScope(IDataAccessManager dalManager)
        {
            // A null manager fails at construction rather than at Execute.
            m_DalManager = dalManager ?? throw new ArgumentNullException("dalManager");
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            object scopeIsRefreshed = m_DalManager.Execute(platformWrapper, TestcaseOperation.RefreshScope, informationList);
            // The data layer's object result is unboxed to bool, so anything other than a boxed
            // bool throws instead of giving Error.
            var workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)scopeIsRefreshed ? Status.OK : Status.Error
            };

            return workflowResult;
        }
    }
}
