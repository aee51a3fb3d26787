// Stand-in for the engineering platform's Siemens.Automation.ES (outside host).
namespace Siemens.Automation.ES
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
