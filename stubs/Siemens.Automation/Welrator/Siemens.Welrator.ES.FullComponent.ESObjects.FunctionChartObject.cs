// Stand-in for the engineering platform's Siemens.Welrator.ES.FullComponent.ESObjects.FunctionChartObject (outside host).
namespace Siemens.Welrator.ES.FullComponent.ESObjects.FunctionChartObject
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
