// Stand-in for the engineering platform's Siemens.Automation.BaseFrame.Core.Diagnostics (outside host).
namespace Siemens.Automation.BaseFrame.Core.Diagnostics
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
