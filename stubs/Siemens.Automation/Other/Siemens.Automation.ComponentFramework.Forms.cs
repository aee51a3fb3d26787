// Stand-in for the engineering platform's Siemens.Automation.ComponentFramework.Forms (outside host).
namespace Siemens.Automation.ComponentFramework.Forms
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
