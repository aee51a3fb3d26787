// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.DataAdapter (outside host).
namespace Siemens.Automation.FrameApplication.DataAdapter
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
