// Stand-in for the engineering platform's Siemens.Automation.Testsuite.UIL.Controls.Browsing (outside host).
namespace Siemens.Automation.Testsuite.UIL.Controls.Browsing
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
