// Stand-in for the engineering platform's Siemens.Welrator.FCS.Interfaces (outside host).
namespace Siemens.Welrator.FCS.Interfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
