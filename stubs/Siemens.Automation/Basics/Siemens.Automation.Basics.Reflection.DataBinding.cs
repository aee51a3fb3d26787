// Stand-in for the engineering platform's Siemens.Automation.Basics.Reflection.DataBinding (outside host).
namespace Siemens.Automation.Basics.Reflection.DataBinding
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
