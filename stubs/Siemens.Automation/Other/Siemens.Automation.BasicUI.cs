// Stand-in for the engineering platform's Siemens.Automation.BasicUI (outside host).
namespace Siemens.Automation.BasicUI
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
