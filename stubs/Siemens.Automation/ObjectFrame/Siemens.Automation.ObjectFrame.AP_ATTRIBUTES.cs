// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.AP_ATTRIBUTES (outside host).
namespace Siemens.Automation.ObjectFrame.AP_ATTRIBUTES
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
