// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Multiuser (outside host).
namespace Siemens.Automation.ObjectFrame.Multiuser
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
