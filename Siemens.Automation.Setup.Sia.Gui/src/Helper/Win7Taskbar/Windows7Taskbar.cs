/*
 * Shows setup progress on a window's taskbar button through the shell's taskbar COM object. Both
 * public setters first check the OS version and do nothing below Windows 7. Otherwise they go
 * through one shared ITaskbarList3 instance, which is created and initialized on first use.
 */
using System;
using System.Runtime.InteropServices;

namespace Siemens.Automation.Setup.Sia.Gui.Helper.Win7Taskbar
{
    /// <summary>
    /// Progress shown on the taskbar button (Windows 7 and later, through ITaskbarList3).
    /// </summary>
    public static class Windows7Taskbar
    {
        private static ITaskbarList3 s_TaskbarList;

        public static bool Windows7OrGreater
        {
            get
            {
                // Version 6.1 is Windows 7, so 6.0 gives false and 10.0 gives true.
                return Environment.OSVersion.Platform == PlatformID.Win32NT &&
                       Environment.OSVersion.Version >= new Version(6, 1);
            }
        }

        private static ITaskbarList3 TaskbarList
        {
            get
            {
                // The COM object is created on the first call and kept for all later calls. HrInit
                // runs once, right after creation, because the shell needs it before any other
                // method of the interface.
                if (s_TaskbarList == null)
                {
                    s_TaskbarList = (ITaskbarList3)new CTaskbarList();
                    s_TaskbarList.HrInit();
                }
                return s_TaskbarList;
            }
        }

        public static void SetProgressState(IntPtr hwnd, ThumbnailProgressState state)
        {
            if (Windows7OrGreater)
            {
                TaskbarList.SetProgressState(hwnd, state);
            }
        }

        public static void SetProgressValue(IntPtr hwnd, ulong current, ulong maximum)
        {
            if (Windows7OrGreater)
            {
                TaskbarList.SetProgressValue(hwnd, current, maximum);
            }
        }

        [ComImport]
        [Guid("56FDF344-FD6D-11d0-958A-006097C9A090")]
        [ClassInterface(ClassInterfaceType.None)]
        private class CTaskbarList
        {
        }

        [ComImport]
        [Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ITaskbarList3
        {
            // ITaskbarList
            void HrInit();
            /// <summary>
            /// Calls are matched by slot position in the COM vtable, so these unused methods must
            /// stay in this order for SetProgressValue and SetProgressState to reach the right
            /// entries.
            /// </summary>
            void AddTab(IntPtr hwnd);
            void DeleteTab(IntPtr hwnd);
            void ActivateTab(IntPtr hwnd);
            void SetActiveAlt(IntPtr hwnd);
            // ITaskbarList2
            void MarkFullscreenWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.Bool)] bool fullscreen);
            // ITaskbarList3
            void SetProgressValue(IntPtr hwnd, ulong completed, ulong total);
            void SetProgressState(IntPtr hwnd, ThumbnailProgressState state);
        }
    }
}
