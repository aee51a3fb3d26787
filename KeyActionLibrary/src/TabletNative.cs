/*
 * Declares Win32 interop types for low-level keyboard hooks, device-change notifications and
 * synthesized input, along with enums for device kinds, key-capture states and the tablet's key
 * codes. The structs mirror native layouts: KBDLLHOOKSTRUCT holds hook data,
 * DevBroadcastDeviceinterface holds device-change broadcasts, and INPUT with its union is the
 * input record for SendInput. Their field order, types and sizes therefore have to stay as they
 * are for marshaling to work.
 */
using System;
using System.Runtime.InteropServices;
using ControlCenterInterfaces;
using System.Management;

namespace KeyActionLibrary
{
    #region Supporting Classes
    /// <summary>
    /// Has the shape of a Windows hook procedure. The code, wParam and lParam values are passed
    /// through from the system unchanged.
    /// </summary>
    public delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

    public enum DeviceType
    {
        EOL = 0,
        HMI_default = 1,
        Transformer = 2,
    }
    public enum CaptureKey
    {
        Disabled = 0,
        Capture = 1,
        Captured = 2,
    }

    public enum WM : uint
    {
        WM_KEYDOWN = 0x100,
        WM_KEYUP = 0x101,
        /// <summary>
        /// This value is the Windows device-change message that arrives when hardware is added or
        /// removed.
        /// </summary>
        WM_DEVICE_CHANGED = 0x0219,
    }
    public enum KeyName : int
    {
        F1 = 0xE9,//233
        F2 = 0xEA,//234
        F3 = 0xC1,//193
        F4 = 0xED,//237
        F5 = 0xEE,//238
        F6 = 0xF1,//241
        F7 = 0xF3,//243
        F8 = 0xF5,//245
        EOL1 = 0x86,//134
        EOL2 = 0x87,//135
    }

    /// <summary>
    /// Because of Flags these bits combine. For example, a key released while Alt is held has
    /// LLKHF_UP | LLKHF_ALTDOWN = 0xA0.
    /// </summary>
    [Flags]
    public enum KBDLLHOOKSTRUCTFlags : uint
    {
        LLKHF_EXTENDED = 0x01,
        LLKHF_INJECTED = 0x10,
        LLKHF_ALTDOWN = 0x20,
        LLKHF_UP = 0x80,
    }

    /// <summary>
    /// C# structs default to sequential layout, so this matches the native hook record. The flags
    /// field is an int, so it needs a cast before it can be tested against KBDLLHOOKSTRUCTFlags.
    /// </summary>
    public struct KBDLLHOOKSTRUCT
    {
        public int vkCode;
        public int scanCode;
        public int flags;
        public int time;
        public IntPtr dwExtraInfo;
    }


    [StructLayout(LayoutKind.Sequential)]
    struct DevBroadcastDeviceinterface
    {
        internal int Size;
        internal int DeviceType;
        internal int Reserved;
        internal Guid ClassGuid;
        /// <summary>
        /// Holds only the first character of the variable-length device name. The rest of the name
        /// follows the struct in unmanaged memory.
        /// </summary>
        internal short Name;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct INPUT
    {
        /// <summary>
        /// This field selects the union member to use: 0 for mouse, 1 for keyboard, 2 for hardware.
        /// </summary>
        public uint Type;
        public MOUSEKEYBDHARDWAREINPUT Data;
    }

    /// <summary>
    /// All three members sit at offset 0, which reproduces the native union. Only the member chosen
    /// by INPUT.Type is meaningful, and the union is as large as its largest member, MOUSEINPUT.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct MOUSEKEYBDHARDWAREINPUT
    {
        [FieldOffset(0)]
        public HARDWAREINPUT Hardware;
        [FieldOffset(0)]
        public KEYBDINPUT Keyboard;
        [FieldOffset(0)]
        public MOUSEINPUT Mouse;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HARDWAREINPUT
    {
        public uint Msg;
        public ushort ParamL;
        public ushort ParamH;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct KEYBDINPUT
    {
        public ushort Vk;
        public ushort Scan;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MOUSEINPUT
    {
        public int X;
        public int Y;
        public uint MouseData;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }

    #endregion
}
