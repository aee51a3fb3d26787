// Stand-in for the engineering platform's Siemens.Welrator.DataModel.Interfaces.General (outside host).
namespace Siemens.Welrator.DataModel.Interfaces.General
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
