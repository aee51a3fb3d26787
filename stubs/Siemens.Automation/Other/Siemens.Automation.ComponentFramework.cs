// Stand-in for the engineering platform's Siemens.Automation.ComponentFramework (outside host).
namespace Siemens.Automation.ComponentFramework
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
