// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.AdvancedProtection (outside host).
namespace Siemens.Automation.ObjectFrame.AdvancedProtection
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
