// Stand-in for the engineering platform's Siemens.Automation.CommonServices.GenericBrowser (outside host).
namespace Siemens.Automation.CommonServices.GenericBrowser
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
