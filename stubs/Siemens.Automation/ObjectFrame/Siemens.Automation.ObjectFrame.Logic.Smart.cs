// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Logic.Smart (outside host).
namespace Siemens.Automation.ObjectFrame.Logic.Smart
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
