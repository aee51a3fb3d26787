// Stand-in for the engineering platform's Siemens.Welrator.ES.Module (outside host).
namespace Siemens.Welrator.ES.Module
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
