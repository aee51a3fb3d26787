// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.MetaData.MenuToolbar (outside host).
namespace Siemens.Automation.FrameApplication.MetaData.MenuToolbar
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
