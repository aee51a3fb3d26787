// Stand-in for the engineering platform's Siemens.Automation.CommonServices.CommandProcessing.Metadata (outside host).
namespace Siemens.Automation.CommonServices.CommandProcessing.Metadata
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
