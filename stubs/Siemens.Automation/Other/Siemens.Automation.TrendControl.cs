// Stand-in for the engineering platform's Siemens.Automation.TrendControl (outside host).
namespace Siemens.Automation.TrendControl
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
