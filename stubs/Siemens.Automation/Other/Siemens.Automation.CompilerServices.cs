// Stand-in for the engineering platform's Siemens.Automation.CompilerServices (outside host).
namespace Siemens.Automation.CompilerServices
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
