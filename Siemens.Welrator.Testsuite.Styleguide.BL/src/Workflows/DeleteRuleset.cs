/*
 * Deletes rulesets by forwarding the information list unchanged to the DAL's DeleteRuleset
 * operation and mapping the boolean it returns to Success or Failure, with a null Result.
 */
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    internal class DeleteRuleset : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;

        internal DeleteRuleset(IDataAccessManager dalManager)
        {
            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // The DAL must answer with a boxed bool. The unboxing cast below throws
            // NullReferenceException on null and InvalidCastException on other types.
            var persistenceResult = m_DalManager.Execute(platformWrapper, StyleguideOperation.DeleteRuleset, informationList);
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)persistenceResult ? Status.Success : Status.Failure
            };
        }
    }
}
