// Stand-in for the engineering platform's Siemens.Automation.Basics.Plug_In (outside host).
namespace Siemens.Automation.Basics.Plug_In
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
