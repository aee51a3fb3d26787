// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.BrowsableGridSupport.AutoFill (outside host).
namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.AutoFill
{
    public partial class AbstractAutoFillSupport { }
    public partial class AutoFillArea { }
    public enum AutoFillDirection { DownToUp }
    public enum AutoFilloutMode { FillDown, None }
}
