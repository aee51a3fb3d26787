// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.FrameApplication (outside host).
namespace Siemens.Automation.ObjectFrame.FrameApplication
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
