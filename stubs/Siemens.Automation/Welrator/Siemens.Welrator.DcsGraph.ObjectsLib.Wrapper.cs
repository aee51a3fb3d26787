// Stand-in for the engineering platform's Siemens.Welrator.DcsGraph.ObjectsLib.Wrapper (outside host).
namespace Siemens.Welrator.DcsGraph.ObjectsLib.Wrapper
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
