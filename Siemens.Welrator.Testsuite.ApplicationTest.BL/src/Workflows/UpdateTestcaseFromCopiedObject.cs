/*
 * Updates a test case from a copied object by running the UpdateTestcaseFromCopiedObject operation
 * on the data access manager with the given entries. It returns no result, and the status comes
 * from that operation's boolean answer.
 */
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    internal class UpdateTestcaseFromCopiedObject : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;

        internal UpdateTestcaseFromCopiedObject(IDataAccessManager dalManager)
        {
            // The manager is stored as given and used for each Execute call.
            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            object result = m_DalManager.Execute(platformWrapper, TestcaseOperation.UpdateTestcaseFromCopiedObject, informationList);

            // True becomes OK and false becomes Error. A result that is not a bool throws when
            // unboxed.
            var workflowResult = new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)result ? Status.OK : Status.Error
            };

            return workflowResult;
        }
    }
}
