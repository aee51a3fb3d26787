// Stand-in for the engineering platform's Siemens.Welrator.ES.Diagnostics (outside host).
namespace Siemens.Welrator.ES.Diagnostics
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
