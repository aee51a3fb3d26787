/*
 * Wraps a borderless TextBox in a user control that paints its own one-pixel border in a chosen
 * colour. On every resize the inner box is kept one pixel in from each edge, so the border drawn
 * on the control's client area stays visible around it. Text, BackColor and a few other TextBox
 * members are forwarded to the inner box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    public class TextBoxWithBorder : UserControl
    {
        /// <summary>
        /// Created at field initialisation, so the forwarding members can reach it as soon as the
        /// object exists.
        /// </summary>
        TextBox textBox = new TextBox();
        Color borderColor = Color.Gray;

        public TextBoxWithBorder()
        {
            this.Paint += new PaintEventHandler(TextBoxEx_Paint);
            this.Resize += new EventHandler(TextBoxEx_Resize);

            // Multiline is set so the inner box can take the control's full height; a single-line
            // TextBox keeps a height fixed by its font.
            textBox.Multiline = true;
            textBox.BorderStyle = BorderStyle.None;
            this.Controls.Add(textBox);
            // Sizes the inner box once for the control's initial size; later changes come through
            // the Resize handler.
            InvalidateSize();
        }

        #region properties
        public bool Multiline
        {
            get { return textBox.Multiline; }
            set { textBox.Multiline = value; }
        }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }

        public ScrollBars ScrollBars
        {
            get { return textBox.ScrollBars; }
            set { textBox.ScrollBars = value; }
        }

        public void AppendText(string text)
        {
            textBox.AppendText(text);
        }

        public void ScrollToCaret()
        {
            textBox.ScrollToCaret();
        }

        public int SelectionLength
        {
            get { return textBox.SelectionLength; }
            set { textBox.SelectionLength = value; }
        }

        public int SelectionStart
        {
            get { return textBox.SelectionStart; }
            set { textBox.SelectionStart = value; }
        }

        #region overwrite
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }
        public override System.Drawing.Color BackColor
        {
            get { return textBox.BackColor; }
            set
            {
                textBox.BackColor = value;
                // The control is repainted as well, so the border is redrawn over the changed
                // area.
                this.Invalidate();
            }
        }
        #endregion
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                // Invalidate raises Paint, and the handler redraws the border in the new colour.
                this.Invalidate();
            }
        }
        #endregion

        void TextBoxEx_Resize(object sender, EventArgs e)
        {
            InvalidateSize();
        }
        void TextBoxEx_Paint(object sender, PaintEventArgs e)
        {
            // DrawBorder paints the outermost pixel ring of the client rectangle, exactly the ring
            // InvalidateSize leaves uncovered by the text box.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, borderColor, ButtonBorderStyle.Solid);
        }
        void InvalidateSize()
        {
            // Example: a 100x20 control gives a 98x18 text box at (1,1), leaving one pixel of
            // border on each side.
            textBox.Size = new Size(this.Width - 2, this.Height - 2);
            textBox.Location = new Point(1, 1);
        }

    }
}
