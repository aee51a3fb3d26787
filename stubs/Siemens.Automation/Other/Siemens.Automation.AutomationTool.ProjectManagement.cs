// Stand-in for the engineering platform's Siemens.Automation.AutomationTool.ProjectManagement (outside host).
namespace Siemens.Automation.AutomationTool.ProjectManagement
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
