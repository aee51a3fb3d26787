// Stand-in for the engineering platform's Siemens.Automation.Multiuser (outside host).
namespace Siemens.Automation.Multiuser
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
