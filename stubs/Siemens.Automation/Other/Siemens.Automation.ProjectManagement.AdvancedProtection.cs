// Stand-in for the engineering platform's Siemens.Automation.ProjectManagement.AdvancedProtection (outside host).
namespace Siemens.Automation.ProjectManagement.AdvancedProtection
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
