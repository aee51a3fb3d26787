// Stand-in for the engineering platform's Siemens.Automation.Basics.Basics.Common (outside host).
namespace Siemens.Automation.Basics.Basics.Common
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
