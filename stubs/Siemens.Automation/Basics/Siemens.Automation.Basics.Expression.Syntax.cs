// Stand-in for the engineering platform's Siemens.Automation.Basics.Expression.Syntax (outside host).
namespace Siemens.Automation.Basics.Expression.Syntax
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
