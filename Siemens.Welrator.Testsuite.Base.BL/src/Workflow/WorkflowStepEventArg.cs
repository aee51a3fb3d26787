/*
 * Carries workflow outcomes: WorkflowResult holds a name and ID fixed at construction plus a
 * settable Result and Status, and WfStepResultEventArg wraps one such result so StepExecuted
 * handlers get it through the StepExecutedEventHandler delegate.
 */
using System;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
namespace Siemens.Welrator.Testsuite.Base.BL.Workflow
{
    public delegate void StepExecutedEventHandler(object sender, WfStepResultEventArg e);

    public class WfStepResultEventArg : EventArgs
    {
        public IWorkflowResult WorkflowResult { get; }

        public WfStepResultEventArg(IWorkflowResult result)
        {
            this.WorkflowResult = result;
        }
    }

    public class WorkflowResult : IWorkflowResult
    {
        private readonly string m_WorkflowName;
        private readonly string m_WorkflowId;

        public string WorkflowName
        {
            get
            {
                return m_WorkflowName;
            }
        }

        public string WorkflowID
        {
            get
            {
                return m_WorkflowId;
            }
        }

        public object Result
        {
            get;
            set;
        }


        public Status Status
        {
            get;
            set;
        }

        /// <summary>
        /// Without a workflowID, WorkflowID is an empty string, not null; Status starts as
        /// default(Status), which is Failure because that member comes first and so has value zero.
        /// </summary>
        public WorkflowResult(string workflowName, string workflowID = "")
        {
            m_WorkflowName = workflowName;
            m_WorkflowId = workflowID;
        }
    }
}
