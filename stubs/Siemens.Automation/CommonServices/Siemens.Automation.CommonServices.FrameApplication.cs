// Stand-in for the engineering platform's Siemens.Automation.CommonServices.FrameApplication (outside host).
namespace Siemens.Automation.CommonServices.FrameApplication
{
    public partial class ConstFrameCommands { }
}
