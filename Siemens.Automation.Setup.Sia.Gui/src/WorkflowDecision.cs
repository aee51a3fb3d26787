using static Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// The condition of a workflow edge: the workflow type and the maintenance mode under which it
    /// is taken (undef: any).
    /// </summary>
    public class WorkflowDecision
    {
        public WorkflowDecision()
        {
            WorkflowType = WorkflowEnum.undef;
            WorkflowEventType = MaintenanceMode.undef;
        }

        public WorkflowDecision(MaintenanceMode eventType) : this()
        {
            WorkflowEventType = eventType;
        }

        public WorkflowDecision(WorkflowEnum workflowType) : this()
        {
            WorkflowType = workflowType;
        }

        public WorkflowEnum WorkflowType { get; set; }

        public MaintenanceMode WorkflowEventType { get; set; }
    }
}
