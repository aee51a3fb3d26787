// Stand-in for the engineering platform's Siemens.ES.Editor.Gui (outside host).
namespace Siemens.ES.Editor.Gui
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
