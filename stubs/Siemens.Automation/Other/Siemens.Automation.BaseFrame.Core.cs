// Stand-in for the engineering platform's Siemens.Automation.BaseFrame.Core (outside host).
namespace Siemens.Automation.BaseFrame.Core
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
