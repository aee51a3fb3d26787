// Stand-in for the engineering platform's Siemens.Welrator.ES.Library.CoreDomain (outside host).
namespace Siemens.Welrator.ES.Library.CoreDomain
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
