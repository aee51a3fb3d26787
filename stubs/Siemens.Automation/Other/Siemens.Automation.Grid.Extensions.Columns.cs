// Stand-in for the engineering platform's Siemens.Automation.Grid.Extensions.Columns (outside host).
namespace Siemens.Automation.Grid.Extensions.Columns
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
