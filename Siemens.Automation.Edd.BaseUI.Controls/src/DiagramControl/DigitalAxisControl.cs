/*
 * Draws a diagram axis for digital signals. Instead of a numeric scale it lays out one slot per
 * bit, each with a "0" and a "1" tick, and can write a text label beside each bit. The constructor
 * removes the base axis's min/max text boxes and lock controls and fixes the value range to 0..1.
 * A font or size change first recomputes tick and legend positions in CalculateDesign, then
 * rebuilds ticks and legend strings in the horizontal or vertical label method, which also sets
 * the step width that GetPositionAtValue and painting reuse. Holding the space key while pressing
 * the mouse drags the axis itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Each bit takes 16 steps along the axis: its "0" tick sits 5 steps in and its "1" tick 11
    /// steps in, leaving 5 steps before the next bit.
    /// </summary>
    public class DigitalAxisControl : AxisControl
    {
        /// <summary>
        /// Number of bits, and so of tick pairs, that are laid out. The constructor sets it
        /// directly; after that it changes only through Bits while the axis is open.
        /// </summary>
        internal int m_bits;
        /// <summary>
        /// Per-bit texts, where index i labels bit i. It stays null until setBitLabels is called,
        /// and painting skips labels while it is null.
        /// </summary>
        private List<string> m_labelList;
        /// <summary>
        /// Pixel length of one step, recomputed by each label method; one bit spans 16 steps.
        /// </summary>
        internal double m_schritt;
        private bool m_isOpen = false;

        internal int Bits
        {
            get {
                return m_bits;
            }
            // Writes are ignored while IsOpen is false. Setting Bits does not itself redo the
            // layout; that happens on the next size, font or parameter recalculation.
            set {
                if (!this.m_isOpen)
                    return;
                m_bits = value;
            }
        }

        public bool IsOpen
        {
            get { return m_isOpen; }
            set { m_isOpen = value; }
        }

        /// <summary>
        /// Passes 0 and 1 as the base range in linear mode, with an empty unit string.
        /// </summary>
        public DigitalAxisControl(string id, Positioning position, string label, bool displayLabel, string help, Extension extension, int bits, string longestLabelText)
            : base(id, position, label, displayLabel, 0, 1, "", help, extension, Mode.Linear)
        {
            // The range inputs and locks are only taken out of the control collection; the objects
            // still exist, which is why CalculateDesign can still move and shrink them.
            this.Controls.Remove(m_MinValueTextBox);
            this.Controls.Remove(m_MaxValueTextBox);
            this.Controls.Remove(this.m_lockMax);
            this.Controls.Remove(this.m_lockMin);
            // Assigned to the field rather than through Bits, so the IsOpen check does not apply
            // here.
            m_bits = bits;
            // With no label list yet, the caller's longest label text is measured instead of the
            // list.
            if (this.m_labelList != null)
                Size = this.CalculateSize(this.Font);
            else
                Size = this.CalculateInitialSize(this.Font, longestLabelText);
        }

        protected override void AxisControl_FontChanged(object sender, EventArgs e)
        {
            // Design runs first because the label methods read the tick begin/end and legend
            // positions it sets; Invalidate then repaints from the rebuilt lists.
            this.CalculateDesign();
            if (m_position == Positioning.Left || m_position == Positioning.Right)
                this.CalculateAxisLabelsVertical();
            else
                this.CalculateAxisLabels();
            this.Invalidate();
        }

        /// <summary>
        /// Empty overrides, so the base axis's mouse-move and mouse-up handling does not run for
        /// this axis.
        /// </summary>
        protected override void AxisControl_MouseMove(object sender, MouseEventArgs e)
        {
        }

        protected override void AxisControl_MouseUp(object sender, MouseEventArgs e)
        {
        }

        protected override void AxisControl_SizeChanged(object sender, EventArgs e)
        {
            // Same order as on a font change: positions, then ticks and legends, then a repaint.
            CalculateDesign();
            if (m_position == Positioning.Left || m_position == Positioning.Right)
                CalculateAxisLabelsVertical();
            else
                CalculateAxisLabels();
            Invalidate();
        }

        protected override void AxisControl_Paint(object sender, PaintEventArgs e)
        {
            // The base paint draws ticks and legends first, and the bit labels are drawn over it.
            base.AxisControl_Paint(sender, e);

            if (m_labelList == null)
                return;

            for (int i = 0; i < m_labelList.Count; i++)
            {
                // Label i is drawn at a fixed x of 1.5 font heights plus 2 pixels and at the
                // coordinate GetPositionAtValue returns for value 1 of bit i, which on a vertical
                // axis is that bit's "1" tick.
                e.Graphics.DrawString(m_labelList[i], this.Font, SystemBrushes.ControlDarkDark, new PointF(Font.Height * 1.5f + 2, GetPositionAtValue(1, i)));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The pressed flag is the sign bit of the short. Widening to int keeps it: -32768
            // becomes 0xFFFF8000, and the 0x8000 mask still picks it out.
            short state = GetAsyncKeyState(Keys.Space);
            int x = state;
            // Dragging starts only when the space key state has its down bit set; any other state
            // returns without dragging.
            if ((x & 0x8000) == 0)
            {
                return;
            }
            m_startDragPoint = this.PointToClient(MousePosition);
            this.BringToFront();
            // While the drag runs, 20 is added to the packed ARGB integer of the background.
            // DoDragDrop blocks until the drag ends, and the same 20 is then subtracted.
            this.BackColor = Color.FromArgb(this.BackColor.ToArgb() + 20);
            this.DoDragDrop(this, DragDropEffects.All);
            this.BackColor = Color.FromArgb(this.BackColor.ToArgb() - 20);
        }

        protected override void CalculateDesign()
        {
            // The tick length is half a font height and its thickness 2 pixels; for example, a
            // 13-pixel font gives length 6 after integer division.
            m_tickSize = new Size(Font.Height / 2, 2);

            if (m_position == Positioning.Top)
            {
                // Top axis: ticks grow up from the bottom edge, and legends sit one font height
                // above the tick ends.
                m_legendPosition = Height - m_tickSize.Width - Font.Height;
                m_ticBeginPosition = Height;
                m_ticEndPosition = Height - m_tickSize.Width;
                m_littleTicEndPosition = Height - m_tickSize.Width / 2;
                m_titlePosition = 0.0f;
                // The current legend buffer is kept as the minimum before it is cleared below, and
                // the hidden range controls are moved to the corner with zero width.
                this.m_minimalLegendBuffer = m_legendBuffer;
                this.m_lockMax.Location = (new Point(0, 0));
                this.m_lockMin.Location = (new Point(0, 0));
                this.m_MinValueTextBox.Location = (new Point(0, 0));
                this.m_MaxValueTextBox.Location = (new Point(0, 0));
                this.m_lockMax.Width = 0;
                this.m_lockMin.Width = 0;
                this.m_MinValueTextBox.Width = 0;
                this.m_MaxValueTextBox.Width = 0;
                m_legendBuffer = 0;
            }

            if (m_position == Positioning.Bottom)
            {
                // Bottom axis: ticks grow down from the top edge, and the legend buffer is left as
                // it was.
                m_legendPosition = m_tickSize.Width;
                m_ticBeginPosition = 0;
                m_ticEndPosition = m_tickSize.Width;
                m_littleTicEndPosition = m_tickSize.Width / 2;
                m_titlePosition = Font.Height * 2;
                this.m_minimalLegendBuffer = m_legendBuffer;           
            }

            if (m_position == Positioning.Left)
            {
                // Left axis: ticks start at the right edge. Left and right axes both clear the
                // legend buffer, so grid positions equal tick positions.
                m_legendPosition = Width - m_tickSize.Width;
                m_ticBeginPosition = Width;
                m_ticEndPosition = Width - m_tickSize.Width;
                m_littleTicEndPosition = Width - m_tickSize.Width / 2;
                m_legendBuffer = 0;
                m_titlePosition = Font.Height * 0.5f;
            }

            if (m_position == Positioning.Right)
            {
                m_legendPosition = m_tickSize.Width;
                m_ticBeginPosition = 0;
                m_ticEndPosition = m_tickSize.Width;
                m_littleTicEndPosition = m_tickSize.Width / 2;
                m_legendBuffer = 0;
                // On a right axis the title sits 1.5 font heights in from the right edge; on a
                // left axis it sits half a font height from the left.
                m_titlePosition = Width - Font.Height * 1.5f;
            }
        }

        protected override int CalculateAxisLabels()
        {
            StringFormat stringformat = new StringFormat();
            stringformat.Alignment = StringAlignment.Center;
            stringformat.LineAlignment = StringAlignment.Near;
            // All lists are rebuilt from scratch, so a second call replaces the previous layout
            // instead of appending to it.
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            double currValue = m_beginValue;
            // Example: Width 320 and 2 bits give a 10-pixel step, with ticks at 50 and 110 for bit
            // 0 and at 210 and 270 for bit 1. With zero bits the step is not finite, but the loop
            // adds nothing.
            m_schritt = 1.0 * Width / (m_bits * 16);
            double currentPosition = 5 * m_schritt;

            for (int i = 0; i < m_bits; i++)
            {
                m_legendStrings.Add("0");
                // Grid positions are shifted back by the legend buffer, while ticks and legends
                // use the raw position.
                m_grid.Add(((float)currentPosition) - m_legendBuffer);
                m_linesBigUnits.Add(new UnitLine(new PointF((float)currentPosition, m_ticBeginPosition), new PointF((float)currentPosition, m_ticEndPosition)));
                m_legendPositionArray.Add(new PointF((float)currentPosition, Math.Max(m_legendPosition, 0)));
                // 6 steps lead from "0" to "1", then 10 steps to the next bit's "0", giving 16 per
                // bit.
                currentPosition += m_schritt * 6;

                m_legendStrings.Add("1");
                m_grid.Add(((float)currentPosition) - m_legendBuffer);
                m_linesBigUnits.Add(new UnitLine(new PointF((float)currentPosition, m_ticBeginPosition), new PointF((float)currentPosition, m_ticEndPosition)));
                m_legendPositionArray.Add(new PointF((float)currentPosition, Math.Max(m_legendPosition, 0)));
                currentPosition += m_schritt * 10;                
            }

            // The count is two entries per bit.
            return m_legendStrings.Count;
        }

        protected override int CalculateAxisLabelsVertical()
        {
            StringFormat stringformat = new StringFormat();
            stringformat.Alignment = StringAlignment.Center;
            stringformat.LineAlignment = StringAlignment.Near;
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            // The step is capped at a sixth of the font height, so on a tall axis the bits pack
            // toward the bottom. Example: font height 12, Height 320 and 2 bits give min(2, 10) =
            // 2, with ticks at 310, 298, 278 and 266.
            m_schritt = Math.Min(Font.Height / 6d, 1.0 * Height / (m_bits*16));
            // Positions count up from the bottom edge, so bit 0 is the lowest.
            double currentPosition = Height - m_schritt * 5;

            for (int i = 0; i < m_bits; i++)
            {
                m_legendStrings.Add("0");
                m_grid.Add(((float)currentPosition) - m_legendBuffer);
                m_linesBigUnits.Add(new UnitLine(new PointF(m_ticBeginPosition, (float) currentPosition), new PointF(m_ticEndPosition, (float)currentPosition)));
                m_legendPositionArray.Add(new PointF(Math.Max(m_legendPosition, 0), (float)currentPosition));
                currentPosition -= m_schritt * 6;

                m_legendStrings.Add("1");
                m_grid.Add(((float)currentPosition) - m_legendBuffer);
                m_linesBigUnits.Add(new UnitLine(new PointF(m_ticBeginPosition, (float)currentPosition), new PointF(m_ticEndPosition, (float)currentPosition)));
                m_legendPositionArray.Add(new PointF(Math.Max(m_legendPosition, 0), (float)currentPosition));
                currentPosition -= m_schritt * 10;
            }
            return m_legendStrings.Count;
        }

        internal override Size CalculateSize(Font font)
        {
            Size retSize = new Size();
            // Extension times 40 scales the per-bit length. The products are integers divided
            // last: font height 12, 8 bits and factor 40 give 12*2*8*40/80 = 96 pixels on a
            // vertical axis and /160 = 48 on a horizontal one.
            int heightMultiplier = ((int) this.m_extension) * 40;
            // Starts at 1 so the width stays at least 1 when there are no labels or all of them
            // are empty.
            int bitLabelWidth = 1;
            if (m_labelList != null)
            {
                foreach (string label in m_labelList)
                {
                    bitLabelWidth = Math.Max(TextRenderer.MeasureText(label, font).Width, bitLabelWidth);
                }
            }
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                // Without an axis label, the height of a horizontal axis stays 0 here.
                if (!String.IsNullOrEmpty(m_label))
                {
                    retSize.Height = (int)(font.Height * 2.5);
                }
                retSize.Width = Math.Max(TextRenderer.MeasureText(m_label + "  " + m_constantUnit, font).Width, this.Font.Height * 2 * this.m_bits * heightMultiplier / (5 * 32));
            }
            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                // Across a vertical axis: three font heights for ticks and legends, plus the
                // widest bit label.
                retSize.Width = font.Height * 3 + bitLabelWidth;
                retSize.Height = Math.Max(TextRenderer.MeasureText(m_label + "  " + m_constantUnit, font).Width, this.Font.Height * 2 * m_bits * heightMultiplier / (5*16));
            }
            // The per-bit length terms and the tick size use the control's own Font, while text is
            // measured with the font passed in.
            m_tickSize = new Size(Font.Height / 2, 2);
            return retSize;
        }

        /// <summary>
        /// Same sizing as CalculateSize, except that the bit-label width comes from the one text
        /// given instead of the label list.
        /// </summary>
        internal Size CalculateInitialSize(Font font_, string labelText)
        {
            Size retSize = new Size();
            int heightMultiplier = ((int) this.m_extension) * 40;
            int bitLabelWidth = TextRenderer.MeasureText(labelText, font_).Width;
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                if (!String.IsNullOrEmpty(m_label))
                {
                    retSize.Height = (int)(font_.Height * 2.5);
                }
                retSize.Width = Math.Max(TextRenderer.MeasureText(m_label + "  " + m_constantUnit, font_).Width, this.Font.Height * 2 * this.m_bits * heightMultiplier / (5 * 32));
            }
            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                retSize.Width = font_.Height * 3 + bitLabelWidth;
                retSize.Height = Math.Max(TextRenderer.MeasureText(m_label + "  " + m_constantUnit, font_).Width, this.Font.Height * 2 * m_bits * heightMultiplier / (5 * 16));
            }
            m_tickSize = new Size(Font.Height / 2, 2);
            return retSize;
        }

        protected override void CalculateAxisParameters(double lengthInPixel)
        {
            // Half the control height, by integer division, is taken off the available length
            // first.
            lengthInPixel -= Height/2;
            if (m_min == m_max)
            {
                m_min = 0;
                m_max = 1;
            }
            // Below 20 pixels the previous scale and lists are kept, though an empty range has
            // already been widened to 0..1 above.
            if (lengthInPixel < 20)
                return;
            // The value span is fixed at 1, so one tick spacing covers the whole length; for
            // example, 200 usable pixels give 0.005 per pixel.
            double length = 1;
            m_increaseValue = 1;                                                // unit step between small ticks
            m_pixelPerUnit = lengthInPixel;                                     // pixel between small ticks
            m_valuePerPixel = length / lengthInPixel;                           // how much is one pixel in values
            m_pixelPerTick = lengthInPixel;
            m_pixelPerLittleTick = m_pixelPerTick;
            
            // Begin and end values are set before the labels are rebuilt, since the label method
            // reads m_beginValue.
            CalculateBeginEndValue();

            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                CalculateAxisLabelsVertical();
            }
            else
            {
                CalculateAxisLabels();
            }
        }

        internal override float GetPositionAtValue(double value)
        {
            // Without a bit index, the position for bit 0 is returned.
            return GetPositionAtValue(value, 0);
        }

        internal float GetPositionAtValue(double value, int m_bit)
        {
            // Vertical: value 0 gives the bit's "0" tick, 5 steps plus 16 per bit up from the
            // bottom, and any other value gives its "1" tick 11 steps up. For example, step 2, bit
            // 1 and value 1 give Height - (22 + 32), which is 266 for Height 320.
            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                if(value == 0)
                    return Height - (float)(m_schritt*5 + (m_bit*m_schritt*16));
                return Height - (float)(11 * m_schritt + (m_bit * m_schritt * 16));
            }
            else
            {
                // Horizontal positions are measured back from the right edge; here value 1 selects
                // the 5-step offset and any other value the 11-step one.
                if (value == 1)
                    return Width - (float)(m_schritt * 5 + (m_bit * m_schritt * 16));
                return Width - (float)(11 * m_schritt + (m_bit * m_schritt * 16));
            }
        }

        /// <summary>
        /// Resizes from the current label list, for callers that changed labels through the list
        /// overload.
        /// </summary>
        public void recaluclateSize()
        {
            this.Size = CalculateSize(this.Font);
        }

        public void setBitLabels(List<string> labels)
        {
            // Keeps a reference to the caller's list, so later changes to it show on the next
            // paint. No resize happens here.
            m_labelList = labels;
        }

        public void setBitLabels(string label, int bitPosition)
        {
            if(m_labelList == null)
                m_labelList = new List<string>();
            // The list grows with empty labels up to bitPosition, and the label at that bit is replaced.
            while (m_labelList.Count <= bitPosition)
                m_labelList.Add("");
            m_labelList[bitPosition] = label;
            // Every call re-measures all labels and resizes. A negative bitPosition skips the
            // loop, and the indexer above throws.
            this.Size = CalculateSize(this.Font);
        }
    }
}
