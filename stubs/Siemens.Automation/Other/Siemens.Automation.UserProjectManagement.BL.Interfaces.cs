// Stand-in for the engineering platform's Siemens.Automation.UserProjectManagement.BL.Interfaces (outside host).
namespace Siemens.Automation.UserProjectManagement.BL.Interfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
