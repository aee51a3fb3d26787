// Stand-in for the engineering platform's Siemens.Welrator.ES.TIAInterfaces (outside host).
namespace Siemens.Welrator.ES.TIAInterfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
