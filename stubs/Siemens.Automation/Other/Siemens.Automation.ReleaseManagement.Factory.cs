// Stand-in for the engineering platform's Siemens.Automation.ReleaseManagement.Factory (outside host).
namespace Siemens.Automation.ReleaseManagement.Factory
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
