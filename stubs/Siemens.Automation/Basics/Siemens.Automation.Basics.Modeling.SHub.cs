// Stand-in for the engineering platform's Siemens.Automation.Basics.Modeling.SHub (outside host).
namespace Siemens.Automation.Basics.Modeling.SHub
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
