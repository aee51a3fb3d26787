// Stand-in for the engineering platform's Siemens.Welrator.ES.Attributes (outside host).
namespace Siemens.Welrator.ES.Attributes
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
