// Stand-in for the engineering platform's Siemens.Automation.Multiuser.Merging.MtoAMerge (outside host).
namespace Siemens.Automation.Multiuser.Merging.MtoAMerge
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
