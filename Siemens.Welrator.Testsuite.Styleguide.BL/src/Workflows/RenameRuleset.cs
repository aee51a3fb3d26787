/*
 * Renames a ruleset by forwarding the information list to the DAL's UpdateRulesetForName operation
 * and mapping its boolean answer to Success or Failure, with a null Result. Unlike most workflows
 * here, the class and its constructor are public.
 */
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using VAL = Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.StyleguideOperation;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    public class RenameRuleset : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;

        public RenameRuleset(IDataAccessManager dalManager)
        {
            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            // The result is kept as object and unboxed in the initializer below. A non-bool or
            // null answer from the DAL throws there rather than yielding Failure.
            object persistentResult = m_DalManager.Execute(platformWrapper, StyleguideOperation.UpdateRulesetForName, informationList);
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = (bool)persistentResult ? Status.Success : Status.Failure
            };
        }
    }
}
