// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Printing.PrintingSem.Content (outside host).
namespace Siemens.Automation.CommonServices.Printing.PrintingSem.Content
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
