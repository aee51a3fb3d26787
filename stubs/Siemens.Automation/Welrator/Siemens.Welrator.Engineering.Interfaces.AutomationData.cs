// Stand-in for the engineering platform's Siemens.Welrator.Engineering.Interfaces.AutomationData (outside host).
namespace Siemens.Welrator.Engineering.Interfaces.AutomationData
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
