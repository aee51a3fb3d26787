// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData (outside host).
namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData
{
    public partial class AbstractCustomViewDataSupport { }
    public static partial class StandardViewDataFactory { }
}
