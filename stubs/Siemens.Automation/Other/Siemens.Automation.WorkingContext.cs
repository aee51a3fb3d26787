// Stand-in for the engineering platform's Siemens.Automation.WorkingContext (outside host).
namespace Siemens.Automation.WorkingContext
{
    public static partial class DlcManager { }
}
