// Stand-in for the engineering platform's Siemens.Automation.Utilities.MarkupParser (outside host).
namespace Siemens.Automation.Utilities.MarkupParser
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
