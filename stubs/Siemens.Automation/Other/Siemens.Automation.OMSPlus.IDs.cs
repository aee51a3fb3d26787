// Stand-in for the engineering platform's Siemens.Automation.OMSPlus.IDs (outside host).
namespace Siemens.Automation.OMSPlus.IDs
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
