// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ClipboardService.CfcFileExtensions (outside host).
namespace Siemens.Automation.CommonServices.ClipboardService.CfcFileExtensions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
