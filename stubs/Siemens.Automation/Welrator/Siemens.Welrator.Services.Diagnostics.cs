// Stand-in for the engineering platform's Siemens.Welrator.Services.Diagnostics (outside host).
namespace Siemens.Welrator.Services.Diagnostics
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
