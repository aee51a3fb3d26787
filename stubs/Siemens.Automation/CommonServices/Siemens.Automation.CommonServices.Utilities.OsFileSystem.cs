// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Utilities.OsFileSystem (outside host).
namespace Siemens.Automation.CommonServices.Utilities.OsFileSystem
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
