// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Meta.Builder (outside host).
namespace Siemens.Automation.ObjectFrame.Meta.Builder
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
