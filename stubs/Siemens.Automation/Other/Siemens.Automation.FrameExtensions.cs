// Stand-in for the engineering platform's Siemens.Automation.FrameExtensions (outside host).
namespace Siemens.Automation.FrameExtensions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
