// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Printing.Model (outside host).
namespace Siemens.Automation.CommonServices.Printing.Model
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
