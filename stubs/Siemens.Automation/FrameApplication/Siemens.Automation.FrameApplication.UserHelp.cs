// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.UserHelp (outside host).
namespace Siemens.Automation.FrameApplication.UserHelp
{
    public partial class UserHelpPresenter { }
}
