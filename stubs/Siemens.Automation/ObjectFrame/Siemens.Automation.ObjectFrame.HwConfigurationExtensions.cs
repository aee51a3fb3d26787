// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.HwConfigurationExtensions (outside host).
namespace Siemens.Automation.ObjectFrame.HwConfigurationExtensions
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
