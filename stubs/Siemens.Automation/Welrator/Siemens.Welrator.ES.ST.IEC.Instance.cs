// Stand-in for the engineering platform's Siemens.Welrator.ES.ST.IEC.Instance (outside host).
namespace Siemens.Welrator.ES.ST.IEC.Instance
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
