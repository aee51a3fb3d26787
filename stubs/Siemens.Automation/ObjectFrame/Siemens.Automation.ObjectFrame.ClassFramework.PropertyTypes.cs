// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.ClassFramework.PropertyTypes (outside host).
namespace Siemens.Automation.ObjectFrame.ClassFramework.PropertyTypes
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
