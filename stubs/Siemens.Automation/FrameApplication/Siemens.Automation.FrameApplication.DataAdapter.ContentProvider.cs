// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.DataAdapter.ContentProvider (outside host).
namespace Siemens.Automation.FrameApplication.DataAdapter.ContentProvider
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
