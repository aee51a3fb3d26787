// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.BaseObjects (outside host).
namespace Siemens.Automation.ObjectFrame.BaseObjects
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
