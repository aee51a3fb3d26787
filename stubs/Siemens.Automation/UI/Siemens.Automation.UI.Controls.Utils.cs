// Stand-in for the engineering platform's Siemens.Automation.UI.Controls.Utils (outside host).
namespace Siemens.Automation.UI.Controls.Utils
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
