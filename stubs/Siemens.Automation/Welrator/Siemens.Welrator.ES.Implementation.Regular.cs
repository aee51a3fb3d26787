// Stand-in for the engineering platform's Siemens.Welrator.ES.Implementation.Regular (outside host).
namespace Siemens.Welrator.ES.Implementation.Regular
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
