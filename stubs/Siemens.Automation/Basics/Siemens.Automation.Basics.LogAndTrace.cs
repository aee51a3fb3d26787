// Stand-in for the engineering platform's Siemens.Automation.Basics.LogAndTrace (outside host).
namespace Siemens.Automation.Basics.LogAndTrace
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
