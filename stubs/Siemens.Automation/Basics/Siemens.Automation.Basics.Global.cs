// Stand-in for the engineering platform's Siemens.Automation.Basics.Global (outside host).
namespace Siemens.Automation.Basics.Global
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
