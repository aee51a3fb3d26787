// Stand-in for the engineering platform's Siemens.Automation.ReleaseManagement (outside host).
namespace Siemens.Automation.ReleaseManagement
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
