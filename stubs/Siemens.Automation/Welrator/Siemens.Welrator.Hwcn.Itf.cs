// Stand-in for the engineering platform's Siemens.Welrator.Hwcn.Itf (outside host).
namespace Siemens.Welrator.Hwcn.Itf
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
