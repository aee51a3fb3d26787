// Stand-in for the engineering platform's Siemens.Automation.Utilities.Assert (outside host).
namespace Siemens.Automation.Utilities.Assert
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
