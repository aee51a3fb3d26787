// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.BrowsableGridSupport.CopyPaste (outside host).
namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.CopyPaste
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
