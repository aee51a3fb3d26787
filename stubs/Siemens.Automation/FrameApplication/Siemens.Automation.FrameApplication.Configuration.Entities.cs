// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Configuration.Entities (outside host).
namespace Siemens.Automation.FrameApplication.Configuration.Entities
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
