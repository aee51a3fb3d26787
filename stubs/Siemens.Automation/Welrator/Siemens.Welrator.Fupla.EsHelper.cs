// Stand-in for the engineering platform's Siemens.Welrator.Fupla.EsHelper (outside host).
namespace Siemens.Welrator.Fupla.EsHelper
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
