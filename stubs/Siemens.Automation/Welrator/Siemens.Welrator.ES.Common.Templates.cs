// Stand-in for the engineering platform's Siemens.Welrator.ES.Common.Templates (outside host).
namespace Siemens.Welrator.ES.Common.Templates
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
