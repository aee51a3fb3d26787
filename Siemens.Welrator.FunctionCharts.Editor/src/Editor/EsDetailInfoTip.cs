/*
 * Draws a small pop-up tip window that sizes itself to word-wrapped text, moves to just below the
 * mouse cursor, centred on it, whenever Text is set, and paints itself white with a black border.
 */
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Win32;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  public sealed class EsDetailInfoTip : System.Windows.Forms.Control
  {
    /// <summary>
    /// Screen position worked out in the Text setter and then copied to Location.
    /// </summary>
    Point distanceFromCursor;

    public override string Text
    {
      set
      {
        base.Text = value;
        // Text wraps at 200 pixels wide because of WordBreak, and the size gets 3 pixels of width
        // and 5 of height as margin, so 150x13 becomes 153x18.
        Size ssize = System.Windows.Forms.TextRenderer.MeasureText(value, this.Font, new Size(200, 10), System.Windows.Forms.TextFormatFlags.WordBreak);
        Size = new Size(ssize.Width + 3, ssize.Height + 5);
        // Centres the tip on the cursor and puts it one cursor height lower: cursor (400,300),
        // width 153 and cursor height 32 give (324,332).
        distanceFromCursor = new Point(Cursor.Position.X - this.Width / 2, Cursor.Position.Y + Cursor.Size.Height);
        Location = distanceFromCursor;
        Invalidate();
      }
    }

    //prevent come from activated window
    internal EsDetailInfoTip()
    {
      this.SetTopLevel(true);
      this.UpdateStyles();
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
      this.DoubleBuffered = true;
      UnsafeNativeMethods.SetLayeredWindowAttributes(this.Handle, 0, 255, 0x00000002); //UnManaged call beacuse the managed call not work
    }
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        cp.Style = unchecked((int)(uint)(WindowStyles.WS_POPUP));
        // The extended style is replaced, not combined, so base extended styles are dropped; the
        // layered style is needed for the SetLayeredWindowAttributes call in the constructor.
        cp.ExStyle = (int)(WindowStylesEx.WS_EX_TOPMOST | WindowStylesEx.WS_EX_LAYERED | WindowStylesEx.WS_EX_TOOLWINDOW); // set to TOPMOST, Layered and ToolWindow
        return cp;
      }
    }


    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.FillRectangle(new SolidBrush(Color.White), ClientRectangle);
      ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid,
                                                                        Color.Black, 1, ButtonBorderStyle.Solid, Color.Black, 1, ButtonBorderStyle.Solid);
      Rectangle ssrectText = ClientRectangle;
      ssrectText.Offset(0, 1);
      // Uses the same WordBreak flag as the measurement, so the text wraps the way it was sized.
      TextRenderer.DrawText(e.Graphics, Text, Font, ssrectText, SystemColors.ControlText, Color.White,
                                           System.Windows.Forms.TextFormatFlags.WordBreak);
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

  }
}
