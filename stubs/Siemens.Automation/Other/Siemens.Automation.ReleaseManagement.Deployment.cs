// Stand-in for the engineering platform's Siemens.Automation.ReleaseManagement.Deployment (outside host).
namespace Siemens.Automation.ReleaseManagement.Deployment
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
