// Stand-in for the engineering platform's Siemens.Automation.Basics.Abstractions (outside host).
namespace Siemens.Automation.Basics.Abstractions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
