// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.ControlCommandRouting (outside host).
namespace Siemens.Automation.FrameApplication.ControlCommandRouting
{
    public partial class ControlCommandMediator { }
}
