// Stand-in for the engineering platform's Siemens.Automation.CommonServices.AccessControl (outside host).
namespace Siemens.Automation.CommonServices.AccessControl
{
    public partial class AccessControlResult { }
}
