// Stand-in for the engineering platform's Siemens.Automation.Grid.Extensions.Sorting (outside host).
namespace Siemens.Automation.Grid.Extensions.Sorting
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
