// Stand-in for the engineering platform's Siemens.Welrator.HwConfiguration.Basics.Browsing (outside host).
namespace Siemens.Welrator.HwConfiguration.Basics.Browsing
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
