// Stand-in for the engineering platform's Siemens.Automation.Win32 (outside host).
namespace Siemens.Automation.Win32
{
    public static partial class UnsafeNativeMethods { }
    public static partial class WindowStyles { }
    [System.Flags]
    public enum WindowStylesEx { WS_EX_TOPMOST = 0x00000008, WS_EX_TOOLWINDOW = 0x00000080, WS_EX_LAYERED = 0x00080000 }
}
