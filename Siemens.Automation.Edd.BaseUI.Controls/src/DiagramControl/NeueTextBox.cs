/*
 * A text box that draws its own one-pixel border. After the normal handling of non-client paint,
 * erase-background and paint messages, it takes a device context for the whole window and outlines
 * it in the system's dark control colour.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    internal class NeueTextBox : TextBox
    {
        static int WM_NCPAINT = 0x0085;
        static int WM_ERASEBKGND = 0x0014;
        static int WM_PAINT = 0x000F;

        [DllImport("user32", EntryPoint="GetDCEx")]
        private static extern IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgnclip, uint fdwOptions);
        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hwnd, IntPtr hDC);

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // The border is drawn after base.WndProc, so it ends up on top of what the text box
            // painted.
            if (m.Msg == WM_NCPAINT || m.Msg == WM_ERASEBKGND || m.Msg == WM_PAINT)
            {
                const uint DCX_PARENTCLIP = 32;
                const uint DCX_WINDOW = 1;
                // A window DC covers the non-client area too, so a rectangle from 0,0 at the
                // control's full size traces the outer edge.
                IntPtr hdc = GetDCEx(m.HWnd, (IntPtr)DCX_WINDOW, DCX_PARENTCLIP | DCX_WINDOW);

                if (hdc != IntPtr.Zero)
                {
                    Graphics g = Graphics.FromHdc(hdc);
                    Color borderColor = SystemColors.ControlDark;
                    Rectangle borderRectangle = new Rectangle(0, 0, this.Width, this.Height);
                    ControlPaint.DrawBorder(g, borderRectangle, borderColor, ButtonBorderStyle.Solid);
                    m.Result = (IntPtr)1;

                    ReleaseDC(m.HWnd, hdc);
                    g.Dispose();
                }
            }
        }
    }
}
