// Stand-in for the engineering platform's Siemens.Automation.Cryptography (outside host).
namespace Siemens.Automation.Cryptography
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
