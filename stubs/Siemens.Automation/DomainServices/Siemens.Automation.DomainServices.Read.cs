// Stand-in for the engineering platform's Siemens.Automation.DomainServices.Read (outside host).
namespace Siemens.Automation.DomainServices.Read
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
