// Stand-in for the engineering platform's Siemens.Welrator.HwCn.Constants (outside host).
namespace Siemens.Welrator.HwCn.Constants
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
