// Stand-in for the engineering platform's Siemens.Welrator.W7.Sinamics.Fw.Encoder (outside host).
namespace Siemens.Welrator.W7.Sinamics.Fw.Encoder
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
