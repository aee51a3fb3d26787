// Stand-in for the engineering platform's Siemens.Automation.Basics.NamingService (outside host).
namespace Siemens.Automation.Basics.NamingService
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
