// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Protection (outside host).
namespace Siemens.Automation.FrameApplication.Protection
{
    public partial interface IProtectionDialogs { }
    public static partial class ProtectionDialogButtons { }
    public static partial class ProtectionDialogsFactory { }
}
