// Stand-in for the engineering platform's Siemens.Automation.Grid.Model (outside host).
namespace Siemens.Automation.Grid.Model
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
