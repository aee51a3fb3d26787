// Stand-in for the engineering platform's Siemens.Automation.DomainServices.StructureProvider.TypeSystem (outside host).
namespace Siemens.Automation.DomainServices.StructureProvider.TypeSystem
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
