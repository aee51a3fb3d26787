// Stand-in for the engineering platform's Siemens.TechTrace.Editor.Interfaces.Presentation (outside host).
namespace Siemens.TechTrace.Editor.Interfaces.Presentation
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
