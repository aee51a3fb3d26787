// Stand-in for the engineering platform's Siemens.Automation.Utilities.Definitions (outside host).
namespace Siemens.Automation.Utilities.Definitions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
