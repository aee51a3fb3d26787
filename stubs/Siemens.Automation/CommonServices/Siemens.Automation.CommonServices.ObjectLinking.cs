// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ObjectLinking (outside host).
namespace Siemens.Automation.CommonServices.ObjectLinking
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
