// Stand-in for the engineering platform's Siemens.Automation.Country (outside host).
namespace Siemens.Automation.Country
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
