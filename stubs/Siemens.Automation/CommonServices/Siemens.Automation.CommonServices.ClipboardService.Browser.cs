// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ClipboardService.Browser (outside host).
namespace Siemens.Automation.CommonServices.ClipboardService.Browser
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
