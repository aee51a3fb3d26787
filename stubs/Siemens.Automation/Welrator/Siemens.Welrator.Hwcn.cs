// Stand-in for the engineering platform's Siemens.Welrator.Hwcn (outside host).
namespace Siemens.Welrator.Hwcn
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
