// Stand-in for the engineering platform's Siemens.Welrator.Dcs.Common.Tracing.Task.Common (outside host).
namespace Siemens.Welrator.Dcs.Common.Tracing.Task.Common
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
