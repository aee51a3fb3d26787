/*
 * Declares the user32 call that hands a hook's event to the next hook.
 */
using System;
using System.Runtime.InteropServices;

namespace LauncherHelper
{
    public static class WinApi
    {
        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
    }
}
