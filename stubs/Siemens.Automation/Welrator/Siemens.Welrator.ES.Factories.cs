// Stand-in for the engineering platform's Siemens.Welrator.ES.Factories (outside host).
namespace Siemens.Welrator.ES.Factories
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
