// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.UiService (outside host).
namespace Siemens.Automation.FrameApplication.UiService
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
