// Stand-in for the engineering platform's Siemens.Automation.CommonServices.PersistentLogging (outside host).
namespace Siemens.Automation.CommonServices.PersistentLogging
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
