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

        // Where a change comes from, under the names the layers raise and test it: an undo or redo reload ...
        Undo = UndoAction,
        Redo = UndoAction,
        AfterRedo = UndoAction,
        RevertDataChange = UndoAction,
        None = UndoAction,

        // ... a change made by a workflow (an edit, a paste, a copy from another object) ...
        Regular = WorkflowExecution,
        External = WorkflowExecution,
        Callback = WorkflowExecution,
        Server = WorkflowExecution,
        Default = WorkflowExecution,
        Normal = WorkflowExecution,
        ExternalChange = WorkflowExecution,

        // ... an editor's own change, and the other sources.
        Gui,
        UI = Gui,
        Internal,
        Local,
        Forward,
        Fetch,
        Operation,
        OperationModel,
        Model,
        RemoteAccess,
        ConcreteDataChanged,
    }
}
