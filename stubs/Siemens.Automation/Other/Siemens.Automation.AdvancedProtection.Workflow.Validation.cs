// Stand-in for the engineering platform's Siemens.Automation.AdvancedProtection.Workflow.Validation (outside host).
namespace Siemens.Automation.AdvancedProtection.Workflow.Validation
{
    public partial interface IProtectionWorkflows { }
    public static partial class ProtectionWorkflowsAccess { }
    public partial class ValidationIssue { }
    public partial class ValidationResult { }
}
