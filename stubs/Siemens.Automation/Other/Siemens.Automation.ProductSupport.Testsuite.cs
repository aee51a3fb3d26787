// Stand-in for the engineering platform's Siemens.Automation.ProductSupport.Testsuite (outside host).
namespace Siemens.Automation.ProductSupport.Testsuite
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
