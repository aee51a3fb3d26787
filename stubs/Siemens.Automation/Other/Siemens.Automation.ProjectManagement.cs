// Stand-in for the engineering platform's Siemens.Automation.ProjectManagement (outside host).
namespace Siemens.Automation.ProjectManagement
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
