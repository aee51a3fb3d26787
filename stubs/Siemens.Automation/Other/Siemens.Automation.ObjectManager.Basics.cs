// Stand-in for the engineering platform's Siemens.Automation.ObjectManager.Basics (outside host).
namespace Siemens.Automation.ObjectManager.Basics
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
