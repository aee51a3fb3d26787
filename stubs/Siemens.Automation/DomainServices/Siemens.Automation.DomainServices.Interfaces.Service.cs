// Stand-in for the engineering platform's Siemens.Automation.DomainServices.Interfaces.Service (outside host).
namespace Siemens.Automation.DomainServices.Interfaces.Service
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
