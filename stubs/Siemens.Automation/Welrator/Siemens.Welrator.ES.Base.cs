// Stand-in for the engineering platform's Siemens.Welrator.ES.Base (outside host).
namespace Siemens.Welrator.ES.Base
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
