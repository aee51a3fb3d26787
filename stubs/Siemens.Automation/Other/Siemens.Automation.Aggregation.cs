// Stand-in for the engineering platform's Siemens.Automation.Aggregation (outside host).
namespace Siemens.Automation.Aggregation
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
