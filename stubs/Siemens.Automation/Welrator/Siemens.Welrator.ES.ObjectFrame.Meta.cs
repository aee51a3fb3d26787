// Stand-in for the engineering platform's Siemens.Welrator.ES.ObjectFrame.Meta (outside host).
namespace Siemens.Welrator.ES.ObjectFrame.Meta
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
