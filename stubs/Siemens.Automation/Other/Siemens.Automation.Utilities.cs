// Stand-in for the engineering platform's Siemens.Automation.Utilities (outside host).
namespace Siemens.Automation.Utilities
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
