// Stand-in for the engineering platform's Siemens.Automation.CommonServices.DataExchange.GenericBrowser (outside host).
namespace Siemens.Automation.CommonServices.DataExchange.GenericBrowser
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
