// Stand-in for the engineering platform's Siemens.Automation.Features.DomainServices.LayoutService (outside host).
namespace Siemens.Automation.Features.DomainServices.LayoutService
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
