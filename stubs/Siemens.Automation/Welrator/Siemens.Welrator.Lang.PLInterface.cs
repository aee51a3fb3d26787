// Stand-in for the engineering platform's Siemens.Welrator.Lang.PLInterface (outside host).
namespace Siemens.Welrator.Lang.PLInterface
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
