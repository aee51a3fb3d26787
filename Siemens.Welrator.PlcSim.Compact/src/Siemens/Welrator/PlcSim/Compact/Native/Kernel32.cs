/*
 * Platform-invoke declarations for creating a console for the process and getting its window
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.PlcSim.Compact.Native {
  public class Kernel32 {
    [DllImport("kernel32",SetLastError = false)]  
    public static extern Boolean AllocConsole();
    [DllImport("kernel32",SetLastError = false)]
    public static extern IntPtr GetConsoleWindow();
  }
}
