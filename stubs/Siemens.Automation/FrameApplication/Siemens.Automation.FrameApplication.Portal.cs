// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Portal (outside host).
namespace Siemens.Automation.FrameApplication.Portal
{
    public partial interface IPortalViewCaller { }
}
