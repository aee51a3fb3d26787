// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Common (outside host).
namespace Siemens.Automation.CommonServices.Common
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
