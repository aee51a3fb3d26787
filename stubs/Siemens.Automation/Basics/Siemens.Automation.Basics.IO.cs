// Stand-in for the engineering platform's Siemens.Automation.Basics.IO (outside host).
namespace Siemens.Automation.Basics.IO
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
