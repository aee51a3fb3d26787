// Stand-in for the engineering platform's Siemens.Automation.Basics.ComponentModel (outside host).
namespace Siemens.Automation.Basics.ComponentModel
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
