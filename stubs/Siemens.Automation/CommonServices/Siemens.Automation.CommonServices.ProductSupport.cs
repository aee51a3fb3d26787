// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ProductSupport (outside host).
namespace Siemens.Automation.CommonServices.ProductSupport
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
