// Stand-in for the engineering platform's Siemens.Automation.AddIn (outside host).
namespace Siemens.Automation.AddIn
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
