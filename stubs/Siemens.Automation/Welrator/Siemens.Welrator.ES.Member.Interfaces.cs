// Stand-in for the engineering platform's Siemens.Welrator.ES.Member.Interfaces (outside host).
namespace Siemens.Welrator.ES.Member.Interfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
