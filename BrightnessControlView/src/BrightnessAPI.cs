/*
 * Declares the platform-invoke bindings to a native brightness library and to User32's
 * PostMessage: counting displays, setting a display's brightness or input by index, and
 * registering an AktualisiereMonitorListe delegate that the native side calls with a Monitor
 * pointer and an int.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Diagnostics;

namespace BrightnessControlView
{
    public class BrightnessAPI
    {
        /// <summary>
        /// Sequential layout keeps the field order the same as in the native memory behind the
        /// Monitor pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct Monitor
        {
            public ushort AktuelleHelligkeit;
        };

        [DllImport("User32.dll")]
        public static extern Int32 PostMessage(int hWnd, uint Msg, int wParam, int lParam);

        private const string BinaryName = "BrightnessControl.dll";
        private const string DebugBinaryName = @".\..\..\..\Debug\BrightnessControl.dll";

        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe uint GetDisplaysCount();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public unsafe delegate void AktualisiereMonitorListe(Monitor* monitore, int anzahl);

        /// <summary>
        /// The passed delegate must stay referenced until DeregistriereMonitorErkennung, because
        /// the garbage collector does not see the native library's reference to it.
        /// </summary>
        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void RegistriereMonitorErkennung(AktualisiereMonitorListe callback);

        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void DeregistriereMonitorErkennung(AktualisiereMonitorListe callback);

        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void SetBrightness(uint index, uint value);

        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void SelectInput(uint index, uint input);
    }
}
