// Stand-in for the engineering platform's Siemens.Automation.Basics.CommonPlatform.ObjectAttributes (outside host).
namespace Siemens.Automation.Basics.CommonPlatform.ObjectAttributes
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
