// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Defaults (outside host).
namespace Siemens.Automation.FrameApplication.Defaults
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
