// Stand-in for the engineering platform's Siemens.Automation.CommonServices.DiagnosticsService (outside host).
namespace Siemens.Automation.CommonServices.DiagnosticsService
{
    public partial class UIElementAccessibleObject : System.Windows.Forms.AccessibleObject { }
}
