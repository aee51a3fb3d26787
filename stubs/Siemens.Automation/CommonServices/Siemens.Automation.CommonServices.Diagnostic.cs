// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Diagnostic (outside host).
namespace Siemens.Automation.CommonServices.Diagnostic
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
