// Stand-in for the engineering platform's Siemens.Automation.Basics.ExecutionContext (outside host).
namespace Siemens.Automation.Basics.ExecutionContext
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
