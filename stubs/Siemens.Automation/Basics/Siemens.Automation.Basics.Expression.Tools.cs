// Stand-in for the engineering platform's Siemens.Automation.Basics.Expression.Tools (outside host).
namespace Siemens.Automation.Basics.Expression.Tools
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
