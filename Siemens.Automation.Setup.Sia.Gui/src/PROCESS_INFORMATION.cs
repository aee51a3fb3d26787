/*
 * Holds a process handle, its thread handle and both numeric IDs, shaped like Win32's
 * PROCESS_INFORMATION.
 */
using System;
using System.Security.Permissions;
using System.Security;


namespace Siemens.Automation.Setup.Sia.Gui
{
    public struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public int dwProcessID;
        public int dwThreadID;
    }
}
