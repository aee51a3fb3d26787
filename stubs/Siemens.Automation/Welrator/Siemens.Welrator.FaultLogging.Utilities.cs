// Stand-in for the engineering platform's Siemens.Welrator.FaultLogging.Utilities (outside host).
namespace Siemens.Welrator.FaultLogging.Utilities
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
