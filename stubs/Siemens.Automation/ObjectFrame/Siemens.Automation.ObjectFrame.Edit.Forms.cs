// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Edit.Forms (outside host).
namespace Siemens.Automation.ObjectFrame.Edit.Forms
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
