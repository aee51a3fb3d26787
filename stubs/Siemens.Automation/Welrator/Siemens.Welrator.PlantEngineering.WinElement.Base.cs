// Stand-in for the engineering platform's Siemens.Welrator.PlantEngineering.WinElement.Base (outside host).
namespace Siemens.Welrator.PlantEngineering.WinElement.Base
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
