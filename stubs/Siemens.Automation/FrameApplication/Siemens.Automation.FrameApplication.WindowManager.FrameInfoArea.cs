// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.WindowManager.FrameInfoArea (outside host).
namespace Siemens.Automation.FrameApplication.WindowManager.FrameInfoArea
{
    public partial class FrameInfoAreaSupport { }
    public partial class FrameInfoAreaSupportParams { }
    public partial interface IFrameInfoArea { }
    public partial interface IFrameInfoAreaSupportFactory { }
}
