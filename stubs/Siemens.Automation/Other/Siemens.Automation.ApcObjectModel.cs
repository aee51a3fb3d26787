// Stand-in for the engineering platform's Siemens.Automation.ApcObjectModel (outside host).
namespace Siemens.Automation.ApcObjectModel
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
