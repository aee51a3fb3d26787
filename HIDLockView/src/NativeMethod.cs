using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace HIDLockView
{
    /// <summary>
    /// One setting sent to HidLock.exe over its config pipe: type 1 is the wait time in ms, type
    /// 2 the lock configuration.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ConfigData
    {
        public byte cfgType;
        public int value;
    }

    [Flags]
    public enum FileDesiredAccess : uint
    {
        GENERIC_READ = 0x80000000,
        GENERIC_WRITE = 0x40000000
    }

    [Flags]
    public enum FileShareMode : uint
    {
        None = 0,
        Read = 1,
        Write = 2
    }

    public enum FileCreationDisposition : uint
    {
        CREATE_NEW = 1,
        CREATE_ALWAYS = 2,
        OPEN_EXISTING = 3
    }

    /// <summary>
    /// A class, so null passes a null pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SecurityAttributes
    {
        public int nLength;
        public IntPtr lpSecurityDescriptor;
        public bool bInheritHandle;
    }

    internal static class NativeMethod
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern SafeFileHandle CreateFile(string lpFileName, FileDesiredAccess dwDesiredAccess, FileShareMode dwShareMode,
            SecurityAttributes lpSecurityAttributes, FileCreationDisposition dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool WriteFile(SafeFileHandle hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, out int lpNumberOfBytesWritten, IntPtr lpOverlapped);
    }
}
