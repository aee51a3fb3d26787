// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Organizer.ModelActions.DataStructures (outside host).
namespace Siemens.Automation.ObjectFrame.Organizer.ModelActions.DataStructures
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
