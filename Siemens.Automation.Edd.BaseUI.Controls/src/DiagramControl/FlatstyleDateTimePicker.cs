/*
 * DateTimePicker that sets grey calendar colours and, after each normal paint, non-client paint or
 * background erase, draws its own 1-pixel frame over the control through a window device context.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
	/// <summary>
	/// Provides support for flat styles on a DateTimePicker
	/// </summary>
	internal class FlatstyleDateTimePicker : DateTimePicker
	{
		/// <summary>
		/// Win32 message ids for non-client paint, background erase and paint, which are the
		/// messages after which the frame is redrawn.
		/// </summary>
		private static int WM_NCPAINT = 0x85;
		private static int WM_ERASEBKGND = 0x14;
		private static int WM_PAINT = 0xF;

		#region WinAPI code deklaration
		[DllImport("user32", EntryPoint = "GetDCEx")]
		private static extern IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgnclip, UInt32 fdwOptions);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hDC);
		#endregion

		#region Konstruktor
		public FlatstyleDateTimePicker() : base()
		{
            // Colours of the drop-down calendar; the frame colours are set in WndProc.
            CalendarMonthBackground = Color.FromArgb(255, 217, 217, 217);	
			CalendarTitleBackColor = Color.FromArgb(255, 175, 175, 175);
			CalendarTrailingForeColor = SystemColors.ControlLightLight;
			CalendarTitleForeColor = SystemColors.ControlDarkDark;
		}
		#endregion

		#region Methoden (Geerbt & Überschrieben)
		
		protected override void WndProc(ref Message m)
		{
            // Default painting runs first, so the frame drawn below ends up on top of it.
            base.WndProc(ref m);

			if (m.Msg == WM_NCPAINT || m.Msg == WM_ERASEBKGND || m.Msg == WM_PAINT)
			{
				IntPtr hdc = GetDCEx(m.HWnd, (IntPtr) 1, 0x21);
				if (hdc != IntPtr.Zero)
				{
					Graphics g = Graphics.FromHdc(hdc);
					Pen p = new Pen(Color.White);
					// When disabled, the inner ring takes the parent's background colour instead
					// of white.
					if (!this.Enabled)
					{
						p.Color = Parent.BackColor;
					}
					// Inner ring 1 pixel inside the edge, then a ControlDark outline on the outer
					// edge.
					Rectangle r = new Rectangle(1, 1, this.Width - 3, this.Height - 3);
					g.DrawRectangle(p, r);
					p.Color = SystemColors.ControlDark;
					r = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
					g.DrawRectangle(p, r);
					p.Dispose();
					ReleaseDC(m.HWnd, hdc);
					g.Dispose();
				}
			}
		}
		
		#endregion
	}
}
