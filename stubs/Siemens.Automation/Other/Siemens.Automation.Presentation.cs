// Stand-in for the engineering platform's Siemens.Automation.Presentation (outside host).
namespace Siemens.Automation.Presentation
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
