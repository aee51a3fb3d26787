// Stand-in for the engineering platform's Siemens.Welrator.Lang.Blocks.DOLExternal (outside host).
namespace Siemens.Welrator.Lang.Blocks.DOLExternal
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
