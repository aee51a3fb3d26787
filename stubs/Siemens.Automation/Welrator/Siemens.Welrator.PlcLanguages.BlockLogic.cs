// Stand-in for the engineering platform's Siemens.Welrator.PlcLanguages.BlockLogic (outside host).
namespace Siemens.Welrator.PlcLanguages.BlockLogic
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
