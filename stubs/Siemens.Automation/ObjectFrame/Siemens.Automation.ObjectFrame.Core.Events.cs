// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Core.Events (outside host).
namespace Siemens.Automation.ObjectFrame.Core.Events
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
