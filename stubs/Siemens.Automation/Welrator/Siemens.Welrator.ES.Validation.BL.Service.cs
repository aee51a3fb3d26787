// Stand-in for the engineering platform's Siemens.Welrator.ES.Validation.BL.Service (outside host).
namespace Siemens.Welrator.ES.Validation.BL.Service
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
