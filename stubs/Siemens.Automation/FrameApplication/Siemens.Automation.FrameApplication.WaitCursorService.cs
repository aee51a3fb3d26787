// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.WaitCursorService (outside host).
namespace Siemens.Automation.FrameApplication.WaitCursorService
{
    public partial interface IWaitCursorService { }
    public static partial class WaitCursorServiceAccess { }
}
