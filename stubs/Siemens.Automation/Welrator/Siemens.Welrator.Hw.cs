// Stand-in for the engineering platform's Siemens.Welrator.Hw (outside host).
namespace Siemens.Welrator.Hw
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
