// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.DocumentManager (outside host).
namespace Siemens.Automation.FrameApplication.DocumentManager
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
