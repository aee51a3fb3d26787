// Stand-in for the engineering platform's Siemens.Automation.Diagnostics.Client (outside host).
namespace Siemens.Automation.Diagnostics.Client
{
    public static partial class DiagnosticServices { }
}
