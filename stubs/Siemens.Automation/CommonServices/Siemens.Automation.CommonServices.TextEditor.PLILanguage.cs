// Stand-in for the engineering platform's Siemens.Automation.CommonServices.TextEditor.PLILanguage (outside host).
namespace Siemens.Automation.CommonServices.TextEditor.PLILanguage
{
    // The parts import this namespace; none of its types is named in them.
    internal static class NamespaceAnchor { }
}
