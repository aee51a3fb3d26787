// Stand-in for the engineering platform's Siemens.Automation.Basics.Basics.Core (outside host).
namespace Siemens.Automation.Basics.Basics.Core
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
