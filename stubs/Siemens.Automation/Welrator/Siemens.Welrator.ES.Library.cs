// Stand-in for the engineering platform's Siemens.Welrator.ES.Library (outside host).
namespace Siemens.Welrator.ES.Library
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
