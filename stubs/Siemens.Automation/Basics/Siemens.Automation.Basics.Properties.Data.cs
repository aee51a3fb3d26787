// Stand-in for the engineering platform's Siemens.Automation.Basics.Properties.Data (outside host).
namespace Siemens.Automation.Basics.Properties.Data
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
