// Stand-in for the engineering platform's Siemens.Automation.Grid.Styles (outside host).
namespace Siemens.Automation.Grid.Styles
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
