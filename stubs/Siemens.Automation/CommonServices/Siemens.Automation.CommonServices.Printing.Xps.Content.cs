// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Printing.Xps.Content (outside host).
namespace Siemens.Automation.CommonServices.Printing.Xps.Content
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
