// Stand-in for the engineering platform's Siemens.Automation.ServiceFrame (outside host).
namespace Siemens.Automation.ServiceFrame
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
