// Stand-in for the engineering platform's Siemens.Automation.UI.Controls.ContainerView.Commands (outside host).
namespace Siemens.Automation.UI.Controls.ContainerView.Commands
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
