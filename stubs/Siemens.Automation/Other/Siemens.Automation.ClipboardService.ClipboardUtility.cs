// Stand-in for the engineering platform's Siemens.Automation.ClipboardService.ClipboardUtility (outside host).
namespace Siemens.Automation.ClipboardService.ClipboardUtility
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
