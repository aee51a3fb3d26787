using System;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    public static class OsUtil
    {
        /// <summary>
        /// While the result is not disposed, a 32-bit process on a 64-bit Windows sees the native system folders
        /// instead of the redirected 32-bit ones. Elsewhere (a 64-bit process, another system) nothing is redirected
        /// and nothing changes.
        /// </summary>
        public static IDisposable Disable64BitFileSystemRedirection()
        {
            var redirected = Environment.OSVersion.Platform == PlatformID.Win32NT
                && Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
            var oldValue = IntPtr.Zero;
            if (redirected && !Wow64DisableWow64FsRedirection(ref oldValue))
            {
                redirected = false;
            }
            return new DisposeWrapper(() =>
            {
                if (redirected)
                {
                    Wow64RevertWow64FsRedirection(oldValue);
                }
            });
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64DisableWow64FsRedirection(ref IntPtr oldValue);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64RevertWow64FsRedirection(IntPtr oldValue);
    }
}
