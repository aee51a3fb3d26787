// Stand-in for the engineering platform's Siemens.Automation.DataExchange.MassDataHandler.Search (outside host).
namespace Siemens.Automation.DataExchange.MassDataHandler.Search
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
