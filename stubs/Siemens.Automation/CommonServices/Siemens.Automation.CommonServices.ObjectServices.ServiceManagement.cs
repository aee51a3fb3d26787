// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ObjectServices.ServiceManagement (outside host).
namespace Siemens.Automation.CommonServices.ObjectServices.ServiceManagement
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
