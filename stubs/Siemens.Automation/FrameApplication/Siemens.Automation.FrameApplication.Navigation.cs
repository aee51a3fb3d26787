// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Navigation (outside host).
namespace Siemens.Automation.FrameApplication.Navigation
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
