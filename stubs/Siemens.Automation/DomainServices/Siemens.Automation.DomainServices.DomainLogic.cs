// Stand-in for the engineering platform's Siemens.Automation.DomainServices.DomainLogic (outside host).
namespace Siemens.Automation.DomainServices.DomainLogic
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
