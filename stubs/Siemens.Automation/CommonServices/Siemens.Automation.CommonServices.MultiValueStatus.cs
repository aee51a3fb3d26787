// Stand-in for the engineering platform's Siemens.Automation.CommonServices.MultiValueStatus (outside host).
namespace Siemens.Automation.CommonServices.MultiValueStatus
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
