// Stand-in for the engineering platform's Siemens.Welrator.Dcs.Tracing (outside host).
namespace Siemens.Welrator.Dcs.Tracing
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
