// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Services (outside host).
namespace Siemens.Automation.ObjectFrame.Services
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
