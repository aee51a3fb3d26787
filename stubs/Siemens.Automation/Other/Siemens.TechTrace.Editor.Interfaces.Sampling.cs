// Stand-in for the engineering platform's Siemens.TechTrace.Editor.Interfaces.Sampling (outside host).
namespace Siemens.TechTrace.Editor.Interfaces.Sampling
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
