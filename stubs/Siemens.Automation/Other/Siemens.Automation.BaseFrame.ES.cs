// Stand-in for the engineering platform's Siemens.Automation.BaseFrame.ES (outside host).
namespace Siemens.Automation.BaseFrame.ES
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
