// Stand-in for the engineering platform's Siemens.Automation.Basics.Services (outside host).
namespace Siemens.Automation.Basics.Services
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
