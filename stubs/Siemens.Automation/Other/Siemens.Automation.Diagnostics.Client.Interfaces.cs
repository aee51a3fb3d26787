// Stand-in for the engineering platform's Siemens.Automation.Diagnostics.Client.Interfaces (outside host).
namespace Siemens.Automation.Diagnostics.Client.Interfaces
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
