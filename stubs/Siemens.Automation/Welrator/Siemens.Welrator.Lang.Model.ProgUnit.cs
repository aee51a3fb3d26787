// Stand-in for the engineering platform's Siemens.Welrator.Lang.Model.ProgUnit (outside host).
namespace Siemens.Welrator.Lang.Model.ProgUnit
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
