// Stand-in for the engineering platform's Siemens.Welrator.Lang.ProgUnit.DOLExternal (outside host).
namespace Siemens.Welrator.Lang.ProgUnit.DOLExternal
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
