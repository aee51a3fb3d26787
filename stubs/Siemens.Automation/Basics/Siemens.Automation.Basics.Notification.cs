// Stand-in for the engineering platform's Siemens.Automation.Basics.Notification (outside host).
namespace Siemens.Automation.Basics.Notification
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
