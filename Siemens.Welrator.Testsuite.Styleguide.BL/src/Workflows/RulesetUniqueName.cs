/*
 * Asks the DAL's RulesetUniqueName operation about the given information and reports a true answer
 * as Success and false as Failure. Result stays null, so callers read only Status.
 */
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;
using System.Collections.Generic;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using VAL = Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.StyleguideOperation;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    public class RulesetUniqueName : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;

        public RulesetUniqueName(IDataAccessManager dalManager)
        {
            m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> information, bool isInteractive = false)
        {
            // The DAL must return a boxed bool. The cast throws on null or on any other type, so
            // an unexpected answer surfaces as an exception rather than as Failure.
            var result = (bool)this.m_DalManager.Execute(platformWrapper, StyleguideOperation.RulesetUniqueName, information);
            return new WorkflowResult(this.GetType().Name, string.Empty) { Result = null, Status = result ? Status.Success : Status.Failure };
        }
    }
}
