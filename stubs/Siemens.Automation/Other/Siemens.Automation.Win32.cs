// Stand-in for the engineering platform's Siemens.Automation.Win32 (outside host).
namespace Siemens.Automation.Win32
{
    public static partial class UnsafeNativeMethods { }
    public static partial class WindowStyles { }
    [System.Flags]
    public enum WindowStylesEx { WS_EX_LAYERED = 1 << 0, WS_EX_TOOLWINDOW = 1 << 1, WS_EX_TOPMOST = 1 << 2 }
}
