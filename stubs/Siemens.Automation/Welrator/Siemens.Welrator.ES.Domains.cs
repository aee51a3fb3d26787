// Stand-in for the engineering platform's Siemens.Welrator.ES.Domains (outside host).
namespace Siemens.Welrator.ES.Domains
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
