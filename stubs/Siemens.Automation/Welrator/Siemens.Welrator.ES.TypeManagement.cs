// Stand-in for the engineering platform's Siemens.Welrator.ES.TypeManagement (outside host).
namespace Siemens.Welrator.ES.TypeManagement
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
