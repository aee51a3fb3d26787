// Stand-in for the engineering platform's Siemens.Automation.Presentation.Controls.Metro (outside host).
namespace Siemens.Automation.Presentation.Controls.Metro
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
