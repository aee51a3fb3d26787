using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    /// <summary>
    /// The Windows calls the run-sequence drop target makes: the window under the mouse is brought to
    /// the front before a drop is handled.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        internal static extern IntPtr WindowFromPoint(Point point);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
