// Stand-in for the engineering platform's Siemens.Automation.Grid.Types (outside host).
namespace Siemens.Automation.Grid.Types
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
