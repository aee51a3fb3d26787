/*
 * Draws one `ValueDiagramItem` as seven-segment digits into an off-screen bitmap, which is
 * repainted whenever the item reports a first or changed value. Digits and the decimal point are
 * polygons in a fixed design grid. The grid is scaled by a factor derived from the `Extension`
 * value and the screen DPI. Both the readout size from `MeasureString` and the pen positions in
 * `DrawString` use that factor, so width and drawing stay in step. `AddItem` must be called before
 * anything is drawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    internal class Display : UserControl
    {
        /// <summary>
        /// Indexed as [digit, segment]. A 1 makes `Number` fill the polygon at the same index of
        /// `m_segmentDesign`.
        /// </summary>
        private static byte[,] m_needsSegment = new byte[,]
        {
            { 1, 1, 1, 0, 1, 1, 1 },
            { 0, 0, 1, 0, 0, 1, 0 },
            { 1, 0, 1, 1, 1, 0, 1 },
            { 1, 0, 1, 1, 0, 1, 1 },
            { 0, 1, 1, 1, 0, 1, 0 },
            { 1, 1, 0, 1, 0, 1, 1 },
            { 1, 1, 0, 1, 1, 1, 1 },
            { 1, 0, 1, 0, 0, 1, 0 },
            { 1, 1, 1, 1, 1, 1, 1 },
            { 1, 1, 1, 1, 0, 1, 1 }
        };

        private ValueDiagramItem m_item;
        private Bitmap m_displayBitmap;
        private Graphics m_graphics;
        /// <summary>
        /// Screen pixels per design unit on each axis; every design coordinate and advance is
        /// multiplied by this.
        /// </summary>
        private SizeF m_displayDimension;
        private float m_sizeFactor;
        private string m_format;
        private readonly Point[] m_pointDesign;
        private IContainer components;
        private readonly Point[][] m_segmentDesign = new Point[7][];

        public Display(Extension extension, string format)
        {
            InitializeComponent();
            m_format = format;
            // Example: if `(int)extension` is 2, the factor is 12 and the padding is 4, which is
            // raised to the minimum of 8.
            m_sizeFactor = (int)extension * 6f;
            this.Padding = new Padding((int)extension * 2);
            if (this.Padding.All < 8)
            {
                this.Padding = new Padding(8);
            }
            Graphics graphics = this.CreateGraphics();
            // DPI × factor / 72 / 72. Example: 96 DPI and factor 12 give 0.2222 px per unit, so a
            // 72-unit-high digit is 16 px.
            m_displayDimension = new SizeF(graphics.DpiX * m_sizeFactor / 72f / 72f, graphics.DpiY * m_sizeFactor / 72f / 72f);
            // Digit polygons use x up to 40 inside a 42-unit advance, and y up to 70 inside a
            // 72-unit height, which leaves a small gap between glyphs.
            m_segmentDesign[0] = new Point[] { new Point(3, 2), new Point(39, 2), new Point(31, 10), new Point(11, 10) };
            m_segmentDesign[1] = new Point[] { new Point(2, 3), new Point(10, 11), new Point(10, 31), new Point(2, 35) };
            m_segmentDesign[2] = new Point[] { new Point(40, 3), new Point(40, 35), new Point(32, 31), new Point(32, 11) };
            m_segmentDesign[3] = new Point[] { new Point(3, 36), new Point(11, 32), new Point(31, 32), new Point(39, 36), new Point(31, 40), new Point(11, 40) };
            m_segmentDesign[4] = new Point[] { new Point(2, 37), new Point(10, 41), new Point(10, 61), new Point(2, 69) };
            m_segmentDesign[5] = new Point[] { new Point(40, 37), new Point(40, 69), new Point(32, 61), new Point(32, 41) };
            m_segmentDesign[6] = new Point[] { new Point(11, 62), new Point(31, 62), new Point(39, 70), new Point(3, 70) };
            // The decimal point sits at the bottom of a 12-unit-wide cell.
            m_pointDesign = new Point[] { new Point(2, 62), new Point(10, 62), new Point(10, 70), new Point(2, 70) };
            this.BackColor = Color.WhiteSmoke;
            BorderStyle = BorderStyle.Fixed3D;
        }

        public void AddItem(ValueDiagramItem vdi)
        {
            m_item = vdi;
            // From here on every value change of the item reaches `m_item_OnUpdateNecessary`.
            m_item.ValueChanged += new ValueDiagramItem.ValueChangedEvent(m_item_OnUpdateNecessary);
        }

        /// <summary>
        /// Width is two paddings plus 42 units per digit and 12 per separator, and other characters
        /// add nothing. Example: "000.00" at 0.2222 and padding 8 gives 16 + 222 × 0.2222 ≈ 65.3 by
        /// 16 + 16 = 32, and `ToSize` truncates this to 65 × 32.
        /// </summary>
        public SizeF MeasureString(string str)
        {
            SizeF size = new SizeF(this.Padding.All * 2, m_displayDimension.Height * 72f + this.Padding.All * 2);
            for (int i = 0; i < str.Length; i++)
            {
                if (char.IsDigit(str[i]))
                {
                    size.Width += 42f * m_displayDimension.Width;
                }
                else if (str[i] == ',' || str[i] == '.')
                {
                    size.Width += 12f * m_displayDimension.Width;
                }
            }
            return size;
        }

        public Size CalculateSize(Font f)
        {
            // The font is not used; the size depends only on the format, scale and padding.
            return MeasureString(m_format).ToSize();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The bitmap is built lazily on the first paint if no value event has built it yet.
            if (m_displayBitmap == null)
            {
                DrawDisplayInBitmap();
            }
            // The bitmap is drawn 4 px inside the padding.
            e.Graphics.DrawImage(m_displayBitmap, new Point(this.Padding.All - 4, this.Padding.All - 4));
        }

        protected void m_item_OnUpdateNecessary(object sender, ValueDiagramItem.ValueChangedEventArgs e)
        {
            // The first value is always drawn, even when it equals the reported old value.
            if (e.m_isFirstValue)
            {
                DrawDisplayInBitmap();
                this.Invalidate();
            }
            if (Convert.ToDouble(e.m_newValue) != Convert.ToDouble(e.m_oldValue))
            {
                DrawDisplayInBitmap();
                this.Invalidate();
            }
        }

        private void DrawDisplayInBitmap()
        {
            // The bitmap is replaced only when the control has a size and an item; otherwise the
            // current bitmap and graphics stay unchanged.
            if (this.Width > 0 && this.Height > 0 && m_item != null)
            {
                if (m_graphics != null)
                {
                    m_graphics.Dispose();
                }
                if (m_displayBitmap != null)
                {
                    m_displayBitmap.Dispose();
                }
                // The bitmap covers the whole control, and the previous graphics and bitmap are
                // disposed before the new one is made.
                m_displayBitmap = new Bitmap(this.Width, this.Height);
            }
            else
            {
                return;
            }
            m_graphics = Graphics.FromImage(m_displayBitmap);
            m_graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (m_item.Value != null)
            {
                // The "0" and "." format characters give fixed digit counts, with the current
                // culture's decimal separator, which is why both ',' and '.' are handled below.
                string text = Convert.ToDouble(m_item.Value).ToString(m_format);
                // Any 'x' padding characters are neither drawn nor advance the pen in
                // `DrawString`.
                text = text.PadLeft(m_format.Length, 'x');
                DrawString(text, 0f, 0f);
                return;
            }
            // With no value, a message box is shown and nothing is drawn.
            MessageBox.Show("Schon wieder m_item.Value bei Paint = null");
        }

        protected void DrawString(string str, float x, float y)
        {
            int index = 0;
            // Leading zeros are left blank but still advance the pen, so digits stay
            // right-aligned; the last character is never skipped. Example: "001.50" skips two
            // places and draws "1.50".
            while (index < str.Length - 1 && str[index] == '0')
            {
                index++;
                x += 42f * m_displayDimension.Width;
            }
            // If skipping stopped on the separator, one step back restores the zero before it.
            // Example: "000.25" moves back to index 2 and draws "0.25".
            if (str[index] == '.' || str[index] == ',')
            {
                index--;
                x -= 42f * m_displayDimension.Width;
            }
            for (; index < str.Length; index++)
            {
                if (char.IsDigit(str[index]))
                {
                    x = Number(str[index] - '0', x, y);
                }
                else if (str[index] == '.' || str[index] == ',')
                {
                    x = Point(x, y);
                }
            }
        }

        /// <summary>
        /// Fills each segment the digit's row marks, then returns the pen moved one 42-unit digit
        /// to the right.
        /// </summary>
        protected float Number(int num, float x, float y)
        {
            for (int segment = 0; segment < m_segmentDesign.Length; segment++)
            {
                if (m_needsSegment[num, segment] == 1)
                {
                    Fill(m_segmentDesign[segment], x, y);
                }
            }
            return x + 42f * m_displayDimension.Width;
        }

        protected float Point(float x, float y)
        {
            Fill(m_pointDesign, x, y);
            return x + 12f * m_displayDimension.Width;
        }

        private void Fill(Point[] segmentDesign, float x, float y)
        {
            // Each design point is scaled by `m_displayDimension` and offset by the pen position.
            PointF[] points = new PointF[segmentDesign.Length];
            for (int i = 0; i < segmentDesign.Length; i++)
            {
                points[i].X = x + segmentDesign[i].X * m_displayDimension.Width;
                points[i].Y = y + segmentDesign[i].Y * m_displayDimension.Height;
            }
            using (SolidBrush brush = new SolidBrush(m_item.Color))
            {
                // Each polygon is filled with the item's colour and then outlined in
                // `ControlDark`.
                m_graphics.FillPolygon(brush, points);
            }
            m_graphics.DrawPolygon(SystemPens.ControlDark, points);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The cached bitmap is freed on every dispose path and set to null.
            if (m_displayBitmap != null)
            {
                m_displayBitmap.Dispose();
                m_displayBitmap = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
