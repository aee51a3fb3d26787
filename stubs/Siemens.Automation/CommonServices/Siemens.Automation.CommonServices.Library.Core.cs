// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Library.Core (outside host).
namespace Siemens.Automation.CommonServices.Library.Core
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
