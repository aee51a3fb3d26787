// Stand-in for the engineering platform's Siemens.Welrator.ES.Iec61131_3 (outside host).
namespace Siemens.Welrator.ES.Iec61131_3
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
