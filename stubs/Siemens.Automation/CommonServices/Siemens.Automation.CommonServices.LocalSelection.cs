// Stand-in for the engineering platform's Siemens.Automation.CommonServices.LocalSelection (outside host).
namespace Siemens.Automation.CommonServices.LocalSelection
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
