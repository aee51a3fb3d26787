// Stand-in for the engineering platform's Siemens.Automation.Basics.DataModel.CoreObjectView (outside host).
namespace Siemens.Automation.Basics.DataModel.CoreObjectView
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
