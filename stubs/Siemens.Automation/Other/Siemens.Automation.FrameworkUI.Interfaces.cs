// Stand-in for the engineering platform's Siemens.Automation.FrameworkUI.Interfaces (outside host).
namespace Siemens.Automation.FrameworkUI.Interfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
