// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Menu (outside host).
namespace Siemens.Automation.FrameApplication.Menu
{
    public partial class DynamicCommandMenuItemParams { }
    public partial class DynamicPopUpGroupMenuItemParams { }
    public partial interface IDynamicGroupMenuItemStructure { }
    public partial interface IDynamicMenuExtension { }
}
