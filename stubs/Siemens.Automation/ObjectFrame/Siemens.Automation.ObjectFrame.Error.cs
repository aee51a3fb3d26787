// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Error (outside host).
namespace Siemens.Automation.ObjectFrame.Error
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
