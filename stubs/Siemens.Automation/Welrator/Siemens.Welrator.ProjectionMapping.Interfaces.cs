// Stand-in for the engineering platform's Siemens.Welrator.ProjectionMapping.Interfaces (outside host).
namespace Siemens.Welrator.ProjectionMapping.Interfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
