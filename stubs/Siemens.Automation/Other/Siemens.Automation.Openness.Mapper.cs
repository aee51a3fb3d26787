// Stand-in for the engineering platform's Siemens.Automation.Openness.Mapper (outside host).
namespace Siemens.Automation.Openness.Mapper
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
