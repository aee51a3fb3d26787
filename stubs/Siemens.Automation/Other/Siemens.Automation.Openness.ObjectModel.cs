// Stand-in for the engineering platform's Siemens.Automation.Openness.ObjectModel (outside host).
namespace Siemens.Automation.Openness.ObjectModel
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
