// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Logic (outside host).
namespace Siemens.Automation.ObjectFrame.Logic
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
