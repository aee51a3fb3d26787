/*
 * Platform-invoke declarations for showing a window and bringing it to the foreground.
 * SetForegroundWindow takes the handle either as Int32 or as IntPtr.
 */
using System;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.PlcSim.Compact.Native {
  public class User32 {
    [DllImport("user32",SetLastError = false)]
    public static extern Boolean ShowWindow(IntPtr hWnd, Int32 nCmdShow);

    [DllImport("user32",SetLastError = false)]
    public static extern Int32 SetForegroundWindow(Int32 hwnd);
    [DllImport("user32", SetLastError = false)]
    public static extern Int32 SetForegroundWindow(IntPtr hwnd);
  }
}
