// Stand-in for the engineering platform's Siemens.Automation.Pribevex.Mapper.ViewService (outside host).
namespace Siemens.Automation.Pribevex.Mapper.ViewService
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
