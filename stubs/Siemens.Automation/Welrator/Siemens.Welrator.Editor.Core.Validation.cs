// Stand-in for the engineering platform's Siemens.Welrator.Editor.Core.Validation (outside host).
namespace Siemens.Welrator.Editor.Core.Validation
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
