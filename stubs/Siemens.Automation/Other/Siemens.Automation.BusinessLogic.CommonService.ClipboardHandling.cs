// Stand-in for the engineering platform's Siemens.Automation.BusinessLogic.CommonService.ClipboardHandling (outside host).
namespace Siemens.Automation.BusinessLogic.CommonService.ClipboardHandling
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
