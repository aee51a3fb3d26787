// Stand-in for the engineering platform's Siemens.Welrator.Multiuser.Coupling.Interfaces.Proxies (outside host).
namespace Siemens.Welrator.Multiuser.Coupling.Interfaces.Proxies
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
