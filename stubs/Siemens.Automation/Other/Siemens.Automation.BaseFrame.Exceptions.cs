// Stand-in for the engineering platform's Siemens.Automation.BaseFrame.Exceptions (outside host).
namespace Siemens.Automation.BaseFrame.Exceptions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
