// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Extensions (outside host).
namespace Siemens.Automation.FrameApplication.Extensions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
