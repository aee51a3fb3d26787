// Stand-in for the engineering platform's Siemens.Welrator.FCH.FundamentalTypes.BaseFCHInterfaces (outside host).
namespace Siemens.Welrator.FCH.FundamentalTypes.BaseFCHInterfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
