// Stand-in for the engineering platform's Siemens.Automation.Plugins.ApplicationTest.Runtime.Interface (outside host).
namespace Siemens.Automation.Plugins.ApplicationTest.Runtime.Interface
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
