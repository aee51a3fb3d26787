// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Printing.Client (outside host).
namespace Siemens.Automation.CommonServices.Printing.Client
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
