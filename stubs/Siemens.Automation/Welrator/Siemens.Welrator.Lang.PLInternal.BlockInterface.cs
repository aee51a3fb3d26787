// Stand-in for the engineering platform's Siemens.Welrator.Lang.PLInternal.BlockInterface (outside host).
namespace Siemens.Welrator.Lang.PLInternal.BlockInterface
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
