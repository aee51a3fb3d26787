// Stand-in for the engineering platform's Siemens.Welrator.ES.ST.CollectionTypes.ConstantArray (outside host).
namespace Siemens.Welrator.ES.ST.CollectionTypes.ConstantArray
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
