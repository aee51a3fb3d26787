// Stand-in for the engineering platform's Siemens.Automation.ClipboardService.Drop (outside host).
namespace Siemens.Automation.ClipboardService.Drop
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
