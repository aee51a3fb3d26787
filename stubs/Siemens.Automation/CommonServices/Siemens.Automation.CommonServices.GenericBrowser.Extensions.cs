// Stand-in for the engineering platform's Siemens.Automation.CommonServices.GenericBrowser.Extensions (outside host).
namespace Siemens.Automation.CommonServices.GenericBrowser.Extensions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
