// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.BusinessLogic.Infrastructure (outside host).
namespace Siemens.Automation.ObjectFrame.BusinessLogic.Infrastructure
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
