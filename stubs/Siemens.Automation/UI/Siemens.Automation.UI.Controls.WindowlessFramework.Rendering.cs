// Stand-in for the engineering platform's Siemens.Automation.UI.Controls.WindowlessFramework.Rendering (outside host).
namespace Siemens.Automation.UI.Controls.WindowlessFramework.Rendering
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
