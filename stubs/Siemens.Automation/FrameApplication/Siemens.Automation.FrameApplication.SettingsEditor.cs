// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.SettingsEditor (outside host).
namespace Siemens.Automation.FrameApplication.SettingsEditor
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
