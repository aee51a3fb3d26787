// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Library.Model (outside host).
namespace Siemens.Automation.CommonServices.Library.Model
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
