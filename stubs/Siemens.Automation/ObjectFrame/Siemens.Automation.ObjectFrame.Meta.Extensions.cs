// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Meta.Extensions (outside host).
namespace Siemens.Automation.ObjectFrame.Meta.Extensions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
