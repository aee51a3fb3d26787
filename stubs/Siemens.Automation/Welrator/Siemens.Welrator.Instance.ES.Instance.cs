// Stand-in for the engineering platform's Siemens.Welrator.Instance.ES.Instance (outside host).
namespace Siemens.Welrator.Instance.ES.Instance
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
