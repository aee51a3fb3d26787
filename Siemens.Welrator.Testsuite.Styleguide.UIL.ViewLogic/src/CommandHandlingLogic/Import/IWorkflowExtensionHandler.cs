using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import
{
    /// <summary>
    /// Handles the publish events of a workflow extension.
    /// </summary>
    internal interface IWorkflowExtensionHandler
    {
        /// <summary>
        /// Registers to the publish event of the given workflow extension.
        /// </summary>
        /// <param name="workflowExtension">Workflow extension object.</param>
        void RegisterPublishResultEvent(IWorkflowExtension workflowExtension);

        /// <summary>
        /// Unregisters from the publish event of the given workflow extension.
        /// </summary>
        /// <param name="workflowExtension">Workflow extension object.</param>
        void UnregisterPublishResultEvent(IWorkflowExtension workflowExtension);
    }
}
