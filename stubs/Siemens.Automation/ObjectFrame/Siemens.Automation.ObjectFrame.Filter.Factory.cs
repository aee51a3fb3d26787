// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Filter.Factory (outside host).
namespace Siemens.Automation.ObjectFrame.Filter.Factory
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
