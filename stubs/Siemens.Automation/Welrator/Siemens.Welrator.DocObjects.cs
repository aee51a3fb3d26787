// Stand-in for the engineering platform's Siemens.Welrator.DocObjects (outside host).
namespace Siemens.Welrator.DocObjects
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
