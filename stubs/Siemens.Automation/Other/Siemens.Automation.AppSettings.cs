// Stand-in for the engineering platform's Siemens.Automation.AppSettings (outside host).
namespace Siemens.Automation.AppSettings
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
