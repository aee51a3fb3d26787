// Stand-in for the engineering platform's Siemens.Automation.Basics.Serialization.Dynamic (outside host).
namespace Siemens.Automation.Basics.Serialization.Dynamic
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
