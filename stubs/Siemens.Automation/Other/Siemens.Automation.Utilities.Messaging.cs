// Stand-in for the engineering platform's Siemens.Automation.Utilities.Messaging (outside host).
namespace Siemens.Automation.Utilities.Messaging
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
