// Stand-in for the engineering platform's Siemens.Automation.CommonServices.CommonObjectIdService.Requestor (outside host).
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Requestor
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
