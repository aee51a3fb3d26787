// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Resource.Formatting (outside host).
namespace Siemens.Automation.CommonServices.Resource.Formatting
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
