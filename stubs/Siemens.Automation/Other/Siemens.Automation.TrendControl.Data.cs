// Stand-in for the engineering platform's Siemens.Automation.TrendControl.Data (outside host).
namespace Siemens.Automation.TrendControl.Data
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
