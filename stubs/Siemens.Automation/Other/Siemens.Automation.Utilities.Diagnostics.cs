// Stand-in for the engineering platform's Siemens.Automation.Utilities.Diagnostics (outside host).
namespace Siemens.Automation.Utilities.Diagnostics
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
