// Stand-in for the engineering platform's Siemens.Automation.ProjectManager.ProjectStructure (outside host).
namespace Siemens.Automation.ProjectManager.ProjectStructure
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
