// Stand-in for the engineering platform's Siemens.Automation.DataExchange.Common (outside host).
namespace Siemens.Automation.DataExchange.Common
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
