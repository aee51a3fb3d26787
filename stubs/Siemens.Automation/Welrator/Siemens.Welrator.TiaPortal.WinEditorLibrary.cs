// Stand-in for the engineering platform's Siemens.Welrator.TiaPortal.WinEditorLibrary (outside host).
namespace Siemens.Welrator.TiaPortal.WinEditorLibrary
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
