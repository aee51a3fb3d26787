// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Expressions (outside host).
namespace Siemens.Automation.ObjectFrame.Expressions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
