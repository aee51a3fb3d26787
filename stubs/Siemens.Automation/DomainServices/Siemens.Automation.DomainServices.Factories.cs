// Stand-in for the engineering platform's Siemens.Automation.DomainServices.Factories (outside host).
namespace Siemens.Automation.DomainServices.Factories
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
