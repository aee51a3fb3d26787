// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ValueResolution (outside host).
namespace Siemens.Automation.CommonServices.ValueResolution
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
