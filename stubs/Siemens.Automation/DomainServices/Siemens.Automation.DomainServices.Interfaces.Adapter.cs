// Stand-in for the engineering platform's Siemens.Automation.DomainServices.Interfaces.Adapter (outside host).
namespace Siemens.Automation.DomainServices.Interfaces.Adapter
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
