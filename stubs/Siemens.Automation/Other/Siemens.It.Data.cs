// Stand-in for the engineering platform's Siemens.It.Data (outside host).
namespace Siemens.It.Data
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
