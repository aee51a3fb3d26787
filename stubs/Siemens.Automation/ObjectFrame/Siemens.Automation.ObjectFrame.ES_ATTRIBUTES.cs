// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.ES_ATTRIBUTES (outside host).
namespace Siemens.Automation.ObjectFrame.ES_ATTRIBUTES
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
