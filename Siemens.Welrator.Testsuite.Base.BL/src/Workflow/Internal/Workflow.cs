using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;


namespace Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal
{
    /// <summary>
    /// Failure is first, so it is the default of any unset Status; reordering members changes that
    /// default and every member's numeric value.
    /// </summary>
    public enum Status
    {
        Failure,

        Success,

        None,

        Skipped,

        NonDeterministic,

        Aborted,

        // The names the workflows return and the user interface layers test a result under.
        OK = Success,
        Ok = Success,
        Okay = Success,
        Sucess = Success,
        Completed = Success,
        Unique = Success,
        Error = Failure,
        Failed = Failure,
        Halted = Aborted
    }

    public interface IWorkflow
    {
        /// <summary>
        /// isInteractive defaults to false, so callers that omit it get a non-interactive run.
        /// </summary>
        IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false);
    }

    [System.CLSCompliant(false)]
    public class WorkflowEventArgs : System.EventArgs
    {

    }

    public interface IWorkflowResult
    {
        /// <summary>
        /// Gets the name of the workflow.
        /// </summary>
        string WorkflowName
        {
            get;
        }

        /// <summary>
        /// Gets the workflow ID.
        /// </summary>
        string WorkflowID
        {
            get;
        }

        /// <summary>
        /// Gets or sets the result returned by the workflow.
        /// </summary>
        object Result
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the status of the workflow.
        /// </summary>
        Status Status
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Adds StepExecuted so callers can observe each step's result while the run is still going.
    /// </summary>
    public interface IInteractiveWorkflow : IWorkflow
    {
        event StepExecutedEventHandler StepExecuted;
    }

    public interface IWorkflowExtension
    {
        object Abort();

        event System.EventHandler<WorkflowEventArgs> PublishStatus;
    }

    /// <summary>
    /// Managers are disposable, so whoever obtains one must dispose it once done with its
    /// workflows.
    /// </summary>
    public interface IWorkflowManager : System.IDisposable
    {
        IWorkflow GetWorkflow(string actionInformation);

        IInteractiveWorkflow GetInteractiveWorkflow(string actionInformation);
    }
}
