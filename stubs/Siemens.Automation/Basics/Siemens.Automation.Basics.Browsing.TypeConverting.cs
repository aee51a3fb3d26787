// Stand-in for the engineering platform's Siemens.Automation.Basics.Browsing.TypeConverting (outside host).
namespace Siemens.Automation.Basics.Browsing.TypeConverting
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
