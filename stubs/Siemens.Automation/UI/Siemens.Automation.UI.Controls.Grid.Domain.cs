// Stand-in for the engineering platform's Siemens.Automation.UI.Controls.Grid.Domain (outside host).
namespace Siemens.Automation.UI.Controls.Grid.Domain
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
