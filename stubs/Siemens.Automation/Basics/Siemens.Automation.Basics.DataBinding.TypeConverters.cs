// Stand-in for the engineering platform's Siemens.Automation.Basics.DataBinding.TypeConverters (outside host).
namespace Siemens.Automation.Basics.DataBinding.TypeConverters
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
