// Stand-in for the engineering platform's Siemens.Automation.UI.Services (outside host).
namespace Siemens.Automation.UI.Services
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
