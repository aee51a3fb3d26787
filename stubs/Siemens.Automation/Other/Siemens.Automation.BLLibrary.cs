// Stand-in for the engineering platform's Siemens.Automation.BLLibrary (outside host).
namespace Siemens.Automation.BLLibrary
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
