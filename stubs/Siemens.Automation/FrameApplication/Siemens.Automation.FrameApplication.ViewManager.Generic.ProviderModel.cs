// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.ViewManager.Generic.ProviderModel (outside host).
namespace Siemens.Automation.FrameApplication.ViewManager.Generic.ProviderModel
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
