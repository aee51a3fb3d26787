// Stand-in for the engineering platform's Siemens.Welrator.HwConfiguration.Basics.Utilities.Networks (outside host).
namespace Siemens.Welrator.HwConfiguration.Basics.Utilities.Networks
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
