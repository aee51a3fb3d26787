// Stand-in for the engineering platform's Siemens.Welrator.STDataElementPool (outside host).
namespace Siemens.Welrator.STDataElementPool
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
