// Stand-in for the engineering platform's Siemens.Welrator.Gridview (outside host).
namespace Siemens.Welrator.Gridview
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
