// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Library.BusinessLogic (outside host).
namespace Siemens.Automation.CommonServices.Library.BusinessLogic
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
