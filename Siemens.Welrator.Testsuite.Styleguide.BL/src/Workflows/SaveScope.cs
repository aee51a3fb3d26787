/*
 * Saves a ruleset's scope by forwarding the information list to the DAL's UpdateRulesetForScope
 * operation and turning the boolean it returns into Success or Failure, with a null Result.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    internal class SaveScope : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;

        internal SaveScope(IDataAccessManager dalManager)
        {
            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // The unboxing cast requires a boxed bool from the DAL. A null or differently typed
            // answer throws here instead of producing a Failure status.
            var persistentResult = (bool)m_DalManager.Execute(platformWrapper, StyleguideOperation.UpdateRulesetForScope, informationList);
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = persistentResult ? Status.Success : Status.Failure
            };
        }
    }
}
