// Stand-in for the engineering platform's Siemens.Automation.Basics.Multilingual (outside host).
namespace Siemens.Automation.Basics.Multilingual
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
