// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Queries (outside host).
namespace Siemens.Automation.ObjectFrame.Queries
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
