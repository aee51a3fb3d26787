// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.BrowsableGridSupport.StatesHandling (outside host).
namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.StatesHandling
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
