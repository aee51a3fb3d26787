namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// This enumeration provides the different contexts in which an event is raised.
    /// </summary>
    public enum EventContext
    {
        /// <summary>
        /// Specifies that event is raised while undoing an user action
        /// </summary>
        UndoAction,

        /// <summary>
        /// Specifies that event is raised while executing a workflow
        /// </summary>
        WorkflowExecution,
    }
}
