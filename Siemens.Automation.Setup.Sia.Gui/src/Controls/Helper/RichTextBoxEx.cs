/*
 * Prints rich text one page at a time: the caller passes each FormatRange call the index the
 * previous call returned, and calls FormatRangeDone after the last page so the control drops its
 * cached layout. On Win32NT the rich edit control does the layout through EM_FORMATRANGE with twip
 * rectangles. On other platforms GDI+ measures and draws the plain text in black instead.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Helper
{
    /// <summary>
    /// A rich text box that can print its content page by page.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        private const int WM_USER = 0x0400;
        private const int EM_FORMATRANGE = WM_USER + 57;
        /// <summary>
        /// Print bounds are in hundredths of an inch, and 14.4 turns them into twips (1440 per
        /// inch); a margin of 100 becomes 1440.
        /// </summary>
        private const double AnInch = 14.4;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CHARRANGE
        {
            public int cpMin;
            public int cpMax;
        }

        /// <summary>
        /// Sequential layout keeps the fields in the order the native message reads them from the
        /// marshaled buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public RECT rc;
            public RECT rcPage;
            public CHARRANGE chrg;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Renders the characters from charFrom to charTo onto the page (or measures them only)
        /// and returns the index of the first character that did not fit.
        /// </summary>
        public int FormatRange(bool measureOnly, PrintPageEventArgs e, int charFrom, int charTo)
        {
            if (!IsWindows)
            {
                // Math.Max keeps the length non-negative when charTo lies before charFrom.
                string text = Text.Substring(charFrom, Math.Max(0, charTo - charFrom));
                int fitted;
                int lines;
                // fitted counts the characters that fit inside the margin box, so charFrom +
                // fitted is where the next page starts.
                e.Graphics.MeasureString(text, Font, e.MarginBounds.Size, StringFormat.GenericTypographic, out fitted, out lines);
                if (!measureOnly)
                {
                    e.Graphics.DrawString(text.Substring(0, fitted), Font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
                }
                return charFrom + fitted;
            }

            FORMATRANGE fmtRange;
            fmtRange.chrg.cpMin = charFrom;
            fmtRange.chrg.cpMax = charTo;
            fmtRange.rc.Top = (int)(e.MarginBounds.Top * AnInch);
            fmtRange.rc.Bottom = (int)(e.MarginBounds.Bottom * AnInch);
            fmtRange.rc.Left = (int)(e.MarginBounds.Left * AnInch);
            fmtRange.rc.Right = (int)(e.MarginBounds.Right * AnInch);
            fmtRange.rcPage.Top = (int)(e.PageBounds.Top * AnInch);
            fmtRange.rcPage.Bottom = (int)(e.PageBounds.Bottom * AnInch);
            fmtRange.rcPage.Left = (int)(e.PageBounds.Left * AnInch);
            fmtRange.rcPage.Right = (int)(e.PageBounds.Right * AnInch);

            // The same device context serves as render and target device, and the Graphics can't
            // be used until ReleaseHdc runs in the finally block.
            IntPtr hdc = e.Graphics.GetHdc();
            fmtRange.hdc = hdc;
            fmtRange.hdcTarget = hdc;
            // The message reads the struct through a pointer, so it is copied into unmanaged
            // memory, which the finally block frees.
            IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
            try
            {
                Marshal.StructureToPtr(fmtRange, lParam, false);
                // wParam 1 draws and 0 only measures; the result is the index of the first
                // character that did not fit.
                IntPtr res = SendMessage(Handle, EM_FORMATRANGE, new IntPtr(measureOnly ? 0 : 1), lParam);
                return res.ToInt32();
            }
            finally
            {
                Marshal.FreeCoTaskMem(lParam);
                e.Graphics.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Frees the layout information the rich edit control keeps after printing.
        /// </summary>
        public void FormatRangeDone()
        {
            if (IsWindows)
            {
                // A null lParam tells the control to free its cached formatting information.
                SendMessage(Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
