// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Query.OrmUtil (outside host).
namespace Siemens.Automation.ObjectFrame.Query.OrmUtil
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
