// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.WindowManager.ZoomControl (outside host).
namespace Siemens.Automation.FrameApplication.WindowManager.ZoomControl
{
    public partial class AbstractZoomControlTypeConverter : System.ComponentModel.TypeConverter { }
    public partial class ZoomControlAdapter { }
}
