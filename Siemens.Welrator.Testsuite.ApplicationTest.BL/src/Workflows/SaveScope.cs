/*
 * Saves the current scope through the data access manager's SaveScope operation and reports
 * success or failure as the workflow status, with a null result.
 */
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class SaveScope : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;
        internal SaveScope(IDataAccessManager dalManager)
        {
            // The manager is stored as given and used by every Execute call.
            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            object scopeIsSaved = m_DalManager.Execute(platformWrapper, TestcaseOperation.SaveScope, informationList);
            // True becomes OK and false becomes Error. A result that is not a boxed bool throws on
            // unboxing.
            var workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)scopeIsSaved ? Status.OK : Status.Error
            };

            return workflowResult;
        }
    }
}
