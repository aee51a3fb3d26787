/*
 * Draws a time axis whose values are TimeSpan durations, either horizontally (Top or Bottom) or
 * vertically (Left or Right). Setting the range runs CalculateAxisParameters. It searches a ladder
 * of label steps for one whose labels fit, then aligns the first and last labels to that step
 * through CalculateBeginEndValue. Finally it fills the shared lists of big ticks, little ticks,
 * grid positions and label texts in CalculateAxisLabels or its vertical twin. While the mouse
 * drags in a scroll or zoom mode, the zoom_ methods compute a preview from the temp_ fields and
 * paint it straight onto the control, leaving _min and _max alone. Mouse-up then writes the new
 * bound or bounds and recalculates the committed axis.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Implements a special axis control, which displays TimeSpan datas.
    /// </summary>
    public class TimeSpanAxisControl : AxisControl
    {

        #region Member Variables
        /// <summary>
        /// Committed range of the axis. The drag handlers read these as the fixed end and as the
        /// base that a pan shifts.
        /// </summary>
        internal TimeSpan _min;
        internal TimeSpan _max;
        /// <summary>
        /// Little-tick count for the entry of m_SectionMultiplier at the same index; both arrays
        /// hold 17 entries. A count N splits the space between two labels into N + 1 parts. So 4 at
        /// the 10-second entry gives four little ticks between labels, and 0 at the 1-second entry
        /// gives none.
        /// </summary>
        internal int[] m_TimeSpanSectionTicks = { 1, 1, 1, 0, 9, 9, 4, 4, 2, 1, 1, 1, 2, 3, 5, 11, 1 };
        /// <summary>
        /// Index of the current label step in m_SectionMultiplier. It starts at 3, the 1-second
        /// entry, and keeps its value between recalculations, so each search begins from the step
        /// chosen last time.
        /// </summary>
        internal int m_increaseIndex = 3;
        /// <summary>
        /// Ladder of label steps in ascending order, from 50 ms up to one day, filled in the
        /// constructor.
        /// </summary>
        internal TimeSpan[] m_SectionMultiplier;
        /// <summary>
        /// m_valueInc is the chosen label step. m_beginValue and m_endValue are the first and last
        /// labelled values, both aligned to that step by CalculateBeginEndValue.
        /// </summary>
        internal TimeSpan m_valueInc;
        internal TimeSpan m_beginValue;
        internal TimeSpan m_endValue;
        /// <summary>
        /// Span of the committed range in value terms, set to max minus min on every
        /// CalculateAxisParameters run that reaches the step search.
        /// </summary>
        internal TimeSpan l_axisRange;

        /// <summary>
        /// Preview counterparts of the committed fields, written only during a drag by the
        /// mouse-move handler and zoom_CalculateAxisParameters.
        /// </summary>
        internal TimeSpan temp_valueInc;
        internal TimeSpan temp_beginValue;
        internal TimeSpan temp_endValue;
        internal TimeSpan temp_min;
        internal TimeSpan temp_max;
        /// <summary>
        /// Pixels per millisecond of the committed range, the scale GetPositionAtValue uses; 600 px
        /// over 60 s gives 0.01.
        /// </summary>
        internal double m_pixelPerMillisecond;
        /// <summary>
        /// Preview scale, read only by the zoom_ label methods.
        /// </summary>
        internal double temp_pixelPerMillisecond;


        #endregion

        #region Public Properties

        /// <summary>
        /// Formats the minimum value.
        /// </summary>
        public TimeSpan MinValue
        {
            set
            {
                // Only the lower bound changes. The step search and tick lists are rebuilt against
                // the current max, using the height as the axis length for a vertical axis and the
                // width otherwise. Invalidate then requests a repaint.
                _min = value;
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                    CalculateAxisParameters(this.Height, _min, _max);
                else
                    CalculateAxisParameters(this.Width, _min, _max);
                this.Invalidate();
            }
            get { return _min; }
        }

        /// <summary>
        /// Formats the maximum value.
        /// </summary>
        public TimeSpan MaxValue
        {
            set
            {
                // Same recalculation as MinValue, applied after storing the upper bound.
                _max = value;
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                    CalculateAxisParameters(this.Height, _min, _max);
                else
                    CalculateAxisParameters(this.Width, _min, _max);
                this.Invalidate();
            }
            get { return _max; }
        }

        /// <summary>
        /// Formats the AxisRange.
        /// </summary>
        public TimeSpan AxisRange
        {
            // Stores the value without recalculating; the next full CalculateAxisParameters run
            // replaces it with max minus min.
            set { l_axisRange = value; }
            get { return l_axisRange; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of the TimeSpanAxisControl class.
        /// </summary>
        /// <param name="id">The name of TimeSpanAxisControl</param>
        /// <param name="position">The position of TimeSpanAxisControl</param>
        /// <param name="label">The label of TimeSpanAxisControl</param>
        /// <param name="displayLabel">The displayLabel of TimeSpanAxisControl</param>
        /// <param name="min">The minimum value of TimeSpanAxisControl</param>
        /// <param name="max">The maximum value of TimeSpanAxisControl</param>
        /// <param name="unit">The unit of TimeSpanAxisControl</param>
        /// <param name="help">The helpContext</param>
        /// <param name="extension">The preferrednessOfMetric set up</param>
        /// <param name="linear_logarithmic">Specify if the axis mapping is linear or logarithmic in execution phase. In configuration phase this value has always the state linear</param>
        public TimeSpanAxisControl(string id, Positioning position, string label, bool displayLabel, TimeSpan min, TimeSpan max, string unit, string help, Extension extension, Mode linear_logarithmic)
            : base(id, position, label, displayLabel, 0, 0, unit, help, extension, linear_logarithmic)
        {
            // The steps must stay in ascending order. The search in CalculateAxisParameters moves
            // the index up to get wider label spacing and down to get narrower spacing.
            m_SectionMultiplier = new TimeSpan[] { new TimeSpan(0, 0, 0, 0, 50), new TimeSpan(0, 0, 0, 0, 100), new TimeSpan(0, 0, 0, 0, 500), new TimeSpan(0, 0, 0, 1, 0), new TimeSpan(0, 0, 0, 2, 0), new TimeSpan(0, 0, 0, 5, 0), new TimeSpan(0, 0, 0, 10, 0), new TimeSpan(0, 0, 0, 30, 0), new TimeSpan(0, 0, 1, 0, 0), new TimeSpan(0, 0, 2, 0, 0), new TimeSpan(0, 0, 5, 0, 0), new TimeSpan(0, 0, 10, 0, 0), new TimeSpan(0, 0, 30, 0, 0), new TimeSpan(0, 1, 0, 0, 0), new TimeSpan(0, 6, 0, 0, 0), new TimeSpan(0, 12, 0, 0, 0), new TimeSpan(1, 0, 0, 0, 0) };
            // The base receives 0 and 0 as its numeric range, and the TimeSpan bounds are kept
            // here. m_label and m_constantUnit start as the min and max texts; the paint methods
            // draw them as the titles at the two ends of the axis.
            _min = min;
            m_label = _min.ToString();
            _max = max;
            m_constantUnit = _max.ToString();
        }
        #endregion

        #region methods
        /// <summary>
        /// Sets the minimum and maximum values of TimeSpanAxisControl.
        /// </summary>
        /// <param name="MinValue">The minimum value is set for axis display.</param>
        /// <param name="MaxValue">The maximum value is set for axis display.</param>
        public void setMinMaxValue(TimeSpan MinValue, TimeSpan MaxValue)
        {
            // Both bounds are stored before a single recalculation. Setting MinValue and then
            // MaxValue would instead compute the axis once for a half-updated range.
            _max = MaxValue;
            _min = MinValue;
            if (m_position == Positioning.Left || m_position == Positioning.Right)
                CalculateAxisParameters(this.Height, _min, _max);
            else
                CalculateAxisParameters(this.Width, _min, _max);
            this.Invalidate();
        }

        #region CalculateSize

        /// <summary>
        /// Method called by BaseControl to calculate its size. The returned size is based on the font used and the content.
        /// </summary>
        /// <returns>
        /// The return value is <b>System.Drawing.Size</b>
        /// </returns>
        internal override Size CalculateSize(Font font)
        {
            Size tempSize = new Size();

            // Preferred length in tenths of the primary screen's working width; an extension value
            // of 3 on a 1920 px wide area gives 3 * 1920 / 10 = 576 px.
            int extension = (int)m_extension * System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 10;
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                // Horizontal axis: 2.5 font heights tall. The width is the larger of twice the
                // measured sample text and the preferred length.
                tempSize.Height = (int)(font.Height * 2.5);
                tempSize.Width = Math.Max(TextRenderer.MeasureText("88.88.8888 88:88:88, 888", font).Width * 2, extension);
            }

            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                // Vertical axis: 7 font heights wide. The height is the larger of the preferred
                // length and the width of the two title texts, which zoom_PaintVertical draws
                // rotated along the axis.
                tempSize.Width = font.Height + font.Height * 6;
                tempSize.Height = Math.Max(TextRenderer.MeasureText(m_label + "  " + m_constantUnit, font).Width, extension);
            }
            // Tick size is taken from the control's own Font, not from the font argument.
            m_tickSize = new Size(this.Font.Height / 2, 2);
            return tempSize;
        }

        #endregion

        #region Private Methodes

        #region status management

        #region CalculateAxisLabels
        /// <summary>
        /// Calculates the linesBigUnits, linesLittleUnits and legendStrings.
        /// </summary>
        protected override int CalculateAxisLabels()
        {
            StringFormat sFormat = new StringFormat();
            sFormat.Alignment = StringAlignment.Far;
            sFormat.Alignment = StringAlignment.Center;
            // The output lists are replaced with new ones rather than cleared, so a list obtained
            // earlier keeps its old contents.
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            PointF pointA, pointB;
            // The walk starts at the first aligned label. That label usually lies inside the range
            // rather than at its left edge.
            TimeSpan value = m_beginValue;

            double position = GetPositionAtValue(value);
            int l = 1;
            // Little ticks to the left of the first label, placed one little-tick spacing apart
            // while they stay right of the pixel of _min. With 20 px spacing and the first label
            // at 50 px, this adds ticks at 30 and 10.
            double pixel = position - l * m_pixelPerLittleTick;

            //draw the first LittleTicks
            while (pixel > GetPositionAtValue(_min))
            {
                pointA = new PointF((float)(pixel), m_ticBeginPosition);
                pointB = new PointF((float)(pixel), m_littleTicEndPosition);
                m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                l++;
                pixel = position - l * m_pixelPerLittleTick;
            }
            l = 1;

            int labelIndex = 0;

            // One pass per label, advancing by m_valueInc until the value passes m_endValue. When
            // the begin value lies beyond the end value, as for a range shorter than one step, no
            // label is made and 0 is returned.
            while (value <= m_endValue)
            {
                // Each label adds a grid position, a big tick from m_ticBeginPosition to
                // m_ticEndPosition, an anchor at the same x on the legend row (clamped to be
                // non-negative) and its text. This keeps the grid, big-tick, anchor and text lists
                // index-aligned.
                m_grid.Add((float)position);
                m_linesBigUnits.Add(new UnitLine(new PointF((float)position, m_ticBeginPosition), new PointF((float)position, m_ticEndPosition)));
                m_legendPositionArray.Add(new PointF((float)position, Math.Max(m_legendPosition, 0)));
                m_legendStrings.Add(TimeSpanToString(value, m_valueInc));

                int i = 1;
                pixel = position + i * m_pixelPerLittleTick;
                //fill in between
                if (value != m_endValue)
                {
                    // Little ticks strictly between this label and the next. With 100 px between
                    // labels and 20 px spacing, they land 20, 40, 60 and 80 px past the label.
                    while (pixel < position + m_pixelPerTick)
                    {
                        pointA = new PointF((float)pixel, m_ticBeginPosition);
                        pointB = new PointF((float)pixel, m_littleTicEndPosition);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        i++;
                        pixel = position + i * m_pixelPerLittleTick;
                    }

                }
                else
                {
                    // After the last label, little ticks continue toward the pixel of _max. l was
                    // reset to 1 after the leading ticks, so counting restarts from this label.
                    pixel = position + l * m_pixelPerLittleTick;
                    while (pixel < GetPositionAtValue(_max))
                    {
                        pointA = new PointF((float)pixel, m_ticBeginPosition);
                        pointB = new PointF((float)pixel, m_littleTicEndPosition);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        l++;
                        pixel = position + l * m_pixelPerLittleTick;
                    }

                }
                value += m_valueInc;
                position = GetPositionAtValue(value);
                labelIndex++;
            }
            // The returned count equals the number of labels and of big ticks.
            return m_legendStrings.Count;
        }
        /// <summary>
        /// Calculates the linesBigUnits, linesLittleUnits and legendStrings.
        /// </summary>
        protected override int CalculateAxisLabelsVertical()
        {
            StringFormat sFormat = new StringFormat();
            sFormat.Alignment = StringAlignment.Far;
            sFormat.Alignment = StringAlignment.Center;
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            PointF pointA, pointB;
            TimeSpan value = m_beginValue;

            // Vertical positions grow downward while values grow upward, so each direction flips.
            // Leading little ticks run down toward Height, in-between ticks run upward from each
            // label, and trailing ticks run up to pixel 0.
            double position = GetPositionAtValue(value);
            int l = 1;
            double pixel = position + l * m_pixelPerLittleTick;

            //draw the first LittleTicks
            while (pixel < this.Height)
            {
                pointA = new PointF(m_ticBeginPosition, (float)(pixel));
                pointB = new PointF(m_littleTicEndPosition, (float)(pixel));
                m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                l++;
                pixel = position + l * m_pixelPerLittleTick;
            }
            l = 1;

            int labelIndex = 0;
            while (value <= m_endValue)
            {
                m_grid.Add((float)position);
                m_linesBigUnits.Add(new UnitLine(new PointF(m_ticBeginPosition, (float)position), new PointF(m_ticEndPosition, (float)position)));
                // The anchor's x is the legend column and its y is the tick position, the
                // transpose of the horizontal case.
                m_legendPositionArray.Add(new PointF(Math.Max(m_legendPosition, 0), (float)position));
                m_legendStrings.Add(TimeSpanToString(value, m_valueInc));
                int i = 1;
                //fill in between
                if (value != m_endValue)
                {
                    // Ticks fill the gap above this label, up to one major spacing, which is where
                    // the next larger value lies.
                    pixel = position - i * m_pixelPerLittleTick;
                    while (pixel > position - m_pixelPerTick)
                    {
                        pointA = new PointF(m_ticBeginPosition, (float)pixel);
                        pointB = new PointF(m_littleTicEndPosition, (float)pixel);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        i++;
                        pixel = position - i * m_pixelPerLittleTick;
                    }

                }
                else
                {
                    pixel = position - l * m_pixelPerLittleTick;
                    while (pixel > 0)
                    {
                        pointA = new PointF(m_ticBeginPosition, (float)pixel);
                        pointB = new PointF(m_littleTicEndPosition, (float)pixel);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        l++;
                        pixel = position - l * m_pixelPerLittleTick;
                    }

                }
                value += m_valueInc;
                position = GetPositionAtValue(value);
                labelIndex++;
            }
            return m_legendStrings.Count;
        }
        #endregion

        #region Calculation

        /// <summary>
        /// Gets the pixel position for particular value on the axis.
        /// </summary>
        /// <returns>pixel position</returns>
        public float GetPositionAtValue(TimeSpan date)
        {
            // Linear mapping from the committed range. Horizontally, the offset from _min in
            // milliseconds is multiplied by m_pixelPerMillisecond. Vertically, the same offset is
            // measured up from the bottom edge. With _min at 0 s, a scale of 0.01 and Height 400,
            // the value 10 s maps to x 100 or y 300. Any other positioning gives 0.
            float position;
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                position = (float)(date.Subtract(_min).TotalMilliseconds * m_pixelPerMillisecond);
            }
            else if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                position = (float)(this.Height - (date.Subtract(_min).TotalMilliseconds * m_pixelPerMillisecond));
            }
            else
                position = 0;
            return position;
        }
        /// <summary>
        /// Calculates the value  for particular pixel position.
        /// </summary>
        /// <param name="pixel">
        /// the pixel position is mapped to a datapoint value
        /// </param>
        /// <returns>result TimeSpan</returns>

        public TimeSpan GetValueAtPosition(float pixel)
        {
            // Inverse mapping through m_valuePerPixel, in milliseconds per pixel. Horizontally,
            // pixels count from _min at the left edge; at 100 ms per pixel, pixel 25 gives _min
            // plus 2500 ms.
            TimeSpan result;
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                // The offset passes through whole milliseconds and is truncated toward zero.
                result = _min.Add(TimeSpan.FromTicks((long)(pixel * m_valuePerPixel) * TimeSpan.TicksPerMillisecond));
            }
            else
            {
                // Vertical pixels count down from _max at the top, so the offset is subtracted and
                // pixel 0 returns _max. Every positioning other than Top or Bottom takes this
                // branch.
                result = _max.Add(TimeSpan.FromTicks((long)(-pixel * m_valuePerPixel) * TimeSpan.TicksPerMillisecond));
            }
            return result;
        }

        /// <summary>
        /// Calculates the first and last labelled values, aligned to the given increment.
        /// </summary>
        protected void CalculateBeginEndValue(TimeSpan l_min, TimeSpan l_max, TimeSpan l_valueInc, out TimeSpan l_beginValue, out TimeSpan l_endValue)
        {
            // Side effect: the title texts are rebuilt from the bounds passed in, with the
            // millisecond part appended after a comma. Preview drags, which pass temp_min and
            // temp_max, therefore change the titles too.
            m_label = l_min.ToString() + ", " + l_min.Milliseconds.ToString("000");
            m_constantUnit = l_max.ToString() + ", " + l_max.Milliseconds.ToString("000");
            l_beginValue = l_min;
            l_endValue = l_max;
            System.Drawing.Graphics g = this.CreateGraphics();
            // The alignment unit is the largest whole unit the step reaches: day, hour, minute or
            // second, otherwise milliseconds. A 30-second step aligns on seconds and a 2-minute
            // step on minutes.
            if (l_valueInc.TotalSeconds >= 1)
            {
                if (l_valueInc.TotalMinutes >= 1)
                {
                    if (l_valueInc.TotalHours >= 1)
                    {
                        if (l_valueInc.TotalDays >= 1)
                        {
                            // Day steps: min loses its time of day and gains one day, so the first
                            // label falls on the next whole day. max is rounded down to its whole
                            // day.
                            l_beginValue = l_min.Subtract(new TimeSpan(0, l_min.Hours, l_min.Minutes, l_min.Seconds, l_min.Milliseconds));
                            l_beginValue = l_beginValue.Add(new TimeSpan(1, 0, 0, 0));//increase 1 day

                            l_endValue = l_max.Subtract(new TimeSpan(0, l_max.Hours, l_max.Minutes, l_max.Seconds, l_max.Milliseconds));

                            // Multi-day steps, which come from the 7-day fallback in
                            // CalculateAxisParameters, move begin up to a multiple of the step's
                            // day count and end down to one. Day 10 with a 7-day step becomes 10 +
                            // (7 - 3) = 14; day 30 becomes 30 - 2 = 28.
                            if (l_valueInc.Days != 1)
                            {
                                int temp;
                                Math.DivRem(l_beginValue.Days, l_valueInc.Days, out temp);
                                l_beginValue = l_beginValue.Add(new TimeSpan(l_valueInc.Days - temp, 0, 0, 0));
                                Math.DivRem(l_endValue.Days, l_valueInc.Days, out temp);
                                l_endValue = l_endValue.Add(new TimeSpan(0 - temp, 0, 0, 0));
                            }
                        }
                        else
                        {
                            // Hour steps round min up to the next whole hour and max down to its
                            // whole hour. The 6- and 12-hour steps then align within the day
                            // through the Hours component. With min 05:20 and a 6-hour step, begin
                            // becomes 06:00; 6 mod 6 is 0, so a full step is added, giving 12:00.
                            l_beginValue = l_min.Subtract(new TimeSpan(0, 0, l_min.Minutes, l_min.Seconds, l_min.Milliseconds));
                            l_beginValue = l_beginValue.Add(new TimeSpan(1, 0, 0));//increase 1 hour

                            l_endValue = l_max.Subtract(new TimeSpan(0, 0, l_max.Minutes, l_max.Seconds, l_max.Milliseconds));

                            if (l_valueInc.Hours != 1)
                            {
                                int temp;
                                Math.DivRem(l_beginValue.Hours, l_valueInc.Hours, out temp);
                                l_beginValue = l_beginValue.Add(new TimeSpan(l_valueInc.Hours - temp, 0, 0));
                                Math.DivRem(l_endValue.Hours, l_valueInc.Hours, out temp);
                                l_endValue = l_endValue.Add(new TimeSpan(0 - temp, 0, 0));
                            }
                        }
                    }
                    else
                    {
                        // Minute steps round min up to the next whole minute and max down to its
                        // minute, then align on the Minutes component. For 00:03:40 to 00:17:10
                        // with a 5-minute step, begin goes 00:04:00 to 00:05:00 and end goes
                        // 00:17:00 to 00:15:00.
                        l_beginValue = l_min.Subtract(new TimeSpan(0, 0, 0, l_min.Seconds, l_min.Milliseconds));
                        l_beginValue = l_beginValue.Add(new TimeSpan(0, 1, 0));//increase 1 minute

                        l_endValue = l_max.Subtract(new TimeSpan(0, 0, 0, l_max.Seconds, l_max.Milliseconds));

                        if (l_valueInc.Minutes != 1)
                        {
                            int temp;
                            Math.DivRem(l_beginValue.Minutes, l_valueInc.Minutes, out temp);
                            l_beginValue = l_beginValue.Add(new TimeSpan(0, l_valueInc.Minutes - temp, 0));
                            Math.DivRem(l_endValue.Minutes, l_valueInc.Minutes, out temp);
                            l_endValue = l_endValue.Add(new TimeSpan(0, 0 - temp, 0));
                        }
                    }
                }
                else
                {
                    // Second steps round min up to the next whole second and max down, then align
                    // on the Seconds component. For 00:00:07.250 to 00:00:23.400 with a 5-second
                    // step, begin goes 8 s to 10 s, end goes 23 s to 20 s, and the labels are 10,
                    // 15 and 20 s.
                    l_beginValue = l_min.Subtract(new TimeSpan(0, 0, 0, 0, l_min.Milliseconds));
                    l_beginValue = l_beginValue.Add(new TimeSpan(0, 0, 1));//increase 1 second
                    l_endValue = l_max.Subtract(new TimeSpan(0, 0, 0, 0, l_max.Milliseconds));

                    if (l_valueInc.Seconds != 1)
                    {
                        int temp;
                        Math.DivRem(l_beginValue.Seconds, l_valueInc.Seconds, out temp);
                        l_beginValue = l_beginValue.Add(new TimeSpan(0, 0, l_valueInc.Seconds - temp));
                        Math.DivRem(l_endValue.Seconds, l_valueInc.Seconds, out temp);
                        l_endValue = l_endValue.Add(new TimeSpan(0, 0, 0 - temp));
                    }
                }
            }
            else
            {
                // Sub-second steps align on the Milliseconds component without rounding first.
                // With a 50 ms step, .120 rises to .150 and .480 falls to .450; a 1 ms step leaves
                // both bounds as given.
                l_beginValue = l_min;
                l_endValue = l_max;
                if (l_valueInc.Milliseconds != 1)
                {
                    int temp;
                    Math.DivRem(l_beginValue.Milliseconds, l_valueInc.Milliseconds, out temp);
                    l_beginValue = l_beginValue.Add(new TimeSpan(0, 0, 0, 0, l_valueInc.Milliseconds - temp));
                    Math.DivRem(l_endValue.Milliseconds, l_valueInc.Milliseconds, out temp);
                    l_endValue = l_endValue.Add(new TimeSpan(0, 0, 0, 0, 0 - temp));

                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Calculate the parameter to display the axis
        /// </summary>
        protected override void CalculateAxisParameters()
        {
            // Picks the length along the axis from its orientation and recalculates for the
            // committed range.
            if (m_position == Positioning.Left || m_position == Positioning.Right)
                CalculateAxisParameters(this.Height, _min, _max);
            else
                CalculateAxisParameters(this.Width, _min, _max);
        }

        /// <summary>
        /// Calculate the parameter to display the axis with arguments.
        /// </summary>
        protected void CalculateAxisParameters(int l_LengthInPixel, TimeSpan l_min, TimeSpan l_max)
        {
            // A zero-width range would make the scale divide by zero. So the committed bounds and
            // the local copies are each widened by one hour both ways; 10:00 to 10:00 becomes
            // 09:00 to 11:00.
            if (_min.CompareTo(_max) == 0)
            {
                _min = _min.Subtract(new TimeSpan(1, 0, 0));
                _max = _max.Add(new TimeSpan(1, 0, 0));
            }
            if (l_min.CompareTo(l_max) == 0)
            {
                l_min = l_min.Subtract(new TimeSpan(1, 0, 0));
                l_max = l_max.Add(new TimeSpan(1, 0, 0));
            }
            // Below 20 pixels nothing is recalculated, and the previous scale and tick lists stay
            // in place.
            if (l_LengthInPixel >= 20)
            {
                // The span comes from the arguments, while the labels are aligned from _min and
                // _max. Every caller in this class passes those same fields, so both describe one
                // range.
                l_axisRange = l_max.Subtract(l_min);
                m_valueInc = m_SectionMultiplier[m_increaseIndex];
                System.Drawing.Graphics g = this.CreateGraphics();
                CalculateBeginEndValue(_min, _max, m_valueInc, out m_beginValue, out m_endValue);
                string s1 = TimeSpanToString(m_beginValue, m_valueInc);
                string s2 = TimeSpanToString(m_endValue, m_valueInc);
                // Minimum label spacing is the wider of the first and last label texts plus 20
                // percent. pixel is the on-screen length of one step; 600 px over 60 s makes the
                // 1-second step 10 px.
                double min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                // Upper bound on spacing for the first step down: a third of the length, in
                // integer pixels, so 601 gives 200.
                double l_LegendLength = l_LengthInPixel / 3;
                m_pixelPerMillisecond = l_LengthInPixel / l_axisRange.TotalMilliseconds;
                double pixel = m_valueInc.TotalMilliseconds * m_pixelPerMillisecond;

                int MaxTicks = m_TimeSpanSectionTicks[m_increaseIndex];
                int temp = 0;
                // Labels overlap, so step up the ladder until a step is at least as wide as its
                // labels. For 600 px over 60 s with a 72 px minimum, 1 s (10 px), 2 s (20 px) and
                // 5 s (50 px) are rejected, and 10 s (100 px) is kept.
                if (pixel < min)
                {
                    while (pixel < min)
                    {
                        try
                        {
                            // Reading past the one-day entry throws IndexOutOfRangeException,
                            // which the handler below turns into longer steps.
                            ++m_increaseIndex;
                            m_valueInc = m_SectionMultiplier[m_increaseIndex];
                            MaxTicks = m_TimeSpanSectionTicks[m_increaseIndex];
                            CalculateBeginEndValue(_min, _max, m_valueInc, out m_beginValue, out m_endValue);
                            s1 = TimeSpanToString(m_beginValue, m_valueInc);
                            s2 = TimeSpanToString(m_endValue, m_valueInc);
                            min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                            m_pixelPerMillisecond = l_LengthInPixel / l_axisRange.TotalMilliseconds;
                            pixel = m_valueInc.TotalMilliseconds * m_pixelPerMillisecond;
                        }
                        catch (System.IndexOutOfRangeException)
                        {
                            // Past the end of the ladder, the index goes back to the last entry.
                            // Each further pass tries 7, 14, 21 days and so on, with 6 little
                            // ticks, until the labels fit.
                            --m_increaseIndex;
                            temp++;
                            m_valueInc = new TimeSpan(temp * 7, 0, 0, 0);
                            MaxTicks = 6;
                            CalculateBeginEndValue(_min, _max, m_valueInc, out m_beginValue, out m_endValue);
                            s1 = TimeSpanToString(m_beginValue, m_valueInc);
                            s2 = TimeSpanToString(m_endValue, m_valueInc);
                            min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                            m_pixelPerMillisecond = l_LengthInPixel / l_axisRange.TotalMilliseconds;
                            pixel = m_valueInc.TotalMilliseconds * m_pixelPerMillisecond;
                            continue;
                        }
                    }

                }
                else
                {
                    // Labels fit, so step down while a step is wider than a third of the axis and
                    // a smaller entry exists. After the first step down the bound becomes the
                    // whole length, so stepping continues only while one step spans more than the
                    // axis.
                    while (pixel > l_LegendLength && m_increaseIndex > 0)
                    {
                        m_increaseIndex--;
                        m_valueInc = m_SectionMultiplier[m_increaseIndex];
                        MaxTicks = m_TimeSpanSectionTicks[m_increaseIndex];
                        s1 = TimeSpanToString(m_beginValue, m_valueInc);
                        s2 = TimeSpanToString(m_endValue, m_valueInc);
                        min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                        CalculateBeginEndValue(_min, _max, m_valueInc, out m_beginValue, out m_endValue);
                        m_pixelPerMillisecond = l_LengthInPixel / l_axisRange.TotalMilliseconds;
                        l_LegendLength = l_LengthInPixel;
                        pixel = m_valueInc.TotalMilliseconds * m_pixelPerMillisecond;
                        // If the smaller step makes labels overlap, go back up one entry, realign
                        // and stop. That leaves the smallest step whose labels still fit.
                        if (pixel < min)
                        {
                            m_increaseIndex++;
                            m_valueInc = m_SectionMultiplier[m_increaseIndex];
                            MaxTicks = m_TimeSpanSectionTicks[m_increaseIndex];
                            CalculateBeginEndValue(_min, _max, m_valueInc, out m_beginValue, out m_endValue);
                            m_pixelPerMillisecond = l_LengthInPixel / l_axisRange.TotalMilliseconds;
                            pixel = m_pixelPerMillisecond * m_valueInc.TotalMilliseconds;
                            l_LegendLength = pixel + 1;
                            break;

                        }
                    }
                }
                // Derived scales: milliseconds per pixel for GetValueAtPosition, pixels per label
                // step, and little-tick spacing. A 100 px step with 4 little ticks gives 100 / 5 =
                // 20 px.
                m_valuePerPixel = l_axisRange.TotalMilliseconds / l_LengthInPixel;
                m_pixelPerTick = m_valueInc.TotalMilliseconds * m_pixelPerMillisecond;
                m_pixelPerLittleTick = m_pixelPerTick / (MaxTicks + 1);
                g.Dispose();
                // The tick lists are built last because they read the scale and the aligned begin
                // and end values set above.
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    CalculateAxisLabels();
                else
                    CalculateAxisLabelsVertical();
            }
        }

        #endregion

        /// <summary>
        /// Converts a TimeSpan value to its label string.
        /// </summary>
        /// <returns>string</returns>
        protected string TimeSpanToString(TimeSpan dt, TimeSpan l_inc)
        {
            // Every branch returns dt.ToString(), the standard TimeSpan text such as 00:01:30 or
            // 1.02:00:00.5000000, so the increment does not change the label.
            if (l_inc.TotalSeconds >= 1)
            {
                if (l_inc.TotalMinutes >= 1)
                {
                    if (l_inc.TotalHours >= 1)
                    {
                        if (l_inc.TotalDays >= 1)
                        {
                            return dt.ToString();
                        }
                        else
                        {
                            if (l_inc.TotalHours >= 1)
                            {
                                return dt.ToString();
                            }
                            else
                                return dt.ToString();
                        }
                    }
                    else
                    {
                        if (l_inc.Minutes >= 1)
                        {
                            return dt.ToString();
                        }
                        else
                            return dt.ToString();
                    }
                }
                else
                    return dt.ToString();
            }
            else
            {
                return dt.ToString();
            }
        }
        #endregion

        #endregion

        #region Override AxisControl Events
        /// <summary>
        /// OnMouseMove report the action according to the offset.
        /// </summary>
        protected override void AxisControl_MouseMove(Object sender, MouseEventArgs e)
        {
            // Without an active mode, or without movement since the drag start, nothing is
            // recalculated.
            if (m_zoomingMode == Zooming.Empty)
                return;
            m_zoomPosition = e.Location;
            if (m_zoomPosition == m_zoomStart)
                return;
            // Pan preview. temp is the value under the drag start minus the value under the
            // cursor, and shifting both bounds by it moves the grabbed value with the cursor.
            // Dragging right on a horizontal axis gives a negative temp and shows earlier values.
            if (m_zoomingMode == Zooming.Scroll)//pan
            {
                TimeSpan old, l_new;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    old = GetValueAtPosition(m_zoomStart.X);
                    l_new = GetValueAtPosition(m_zoomPosition.X);
                }
                else
                {
                    old = GetValueAtPosition(m_zoomStart.Y);
                    l_new = GetValueAtPosition(m_zoomPosition.Y);
                }
                TimeSpan temp = old - l_new;
                temp_min = _min + temp;
                temp_max = _max + temp;
                // The preview goes into the temp_ fields and is painted at once through
                // CreateGraphics; _min and _max keep their values until mouse-up.
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    zoom_CalculateAxisParameters(this.Width, temp_min, temp_max);
                    this.zoom_Paint();
                }
                else
                {
                    zoom_CalculateAxisParameters(this.Height, temp_min, temp_max);
                    this.zoom_PaintVertical();
                }

            }
            else if (m_zoomingMode == Zooming.MaxFixed)//zoom in
            {
                // Preview keeping _max fixed: the value grabbed at the start is placed under the
                // cursor. With Width 500, _max 100 s, the grabbed value at 60 s and the cursor at
                // x 300, the scale is 40000 / 200 = 200 ms per pixel. The new min is 60 s minus
                // 300 * 200 ms = 0 s.
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    TimeSpan old = GetValueAtPosition(m_zoomStart.X);
                    TimeSpan l_new = GetValueAtPosition(m_zoomPosition.X);
                    // The cursor is snapped to the pixel of a whole-millisecond value before it is
                    // used.
                    m_zoomPosition.X = GetPositionAtValue(l_new);
                    // Math.Max keeps the divisor at least 1 px when the cursor reaches or passes
                    // the right edge.
                    float width_end = (float)Math.Max(1, this.Width - m_zoomPosition.X);
                    float width_beg = m_zoomPosition.X;
                    TimeSpan temp_double = _max.Subtract(old);
                    double y = temp_double.TotalMilliseconds / width_end;
                    double y1 = y * width_beg;
                    temp_min = old.Add(TimeSpan.FromTicks((long)(-y1) * TimeSpan.TicksPerMillisecond));
                    temp_max = _max;
                    zoom_CalculateAxisParameters(this.Width, temp_min, temp_max);
                    zoom_Paint();
                }
                else
                {
                    TimeSpan old = GetValueAtPosition(m_zoomStart.Y);
                    TimeSpan l_new = GetValueAtPosition(m_zoomPosition.Y);
                    m_zoomPosition.Y = GetPositionAtValue(l_new);
                    // On a vertical axis _max sits at the top, so the cursor's y is the distance
                    // to _max and the rest of the height lies below the cursor.
                    float width_end = (float)Math.Max(1, m_zoomPosition.Y);
                    float width_beg = this.Height - m_zoomPosition.Y;
                    TimeSpan temp_double = _max.Subtract(old);
                    double y = temp_double.TotalMilliseconds / width_end;
                    double y1 = y * width_beg;
                    temp_min = old.Add(TimeSpan.FromTicks((long)(-y1) * TimeSpan.TicksPerMillisecond));
                    temp_max = _max;
                    zoom_CalculateAxisParameters(this.Height, temp_min, temp_max);
                    zoom_PaintVertical();
                }
            }
            else if (m_zoomingMode == Zooming.MinFixed)//zoom out
            {
                // Preview keeping _min fixed, the mirror case. With Width 500, _min 0, the grabbed
                // value at 20 s and the cursor at x 100, the scale is 20000 / 100 = 200 ms per
                // pixel. The new max is 20 s plus 400 * 200 ms = 100 s, placing 20 s at x 100.
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    TimeSpan old = GetValueAtPosition(m_zoomStart.X);
                    TimeSpan l_new = GetValueAtPosition(m_zoomPosition.X);
                    float width_end = this.Width - m_zoomPosition.X;
                    float width_beg = (float)Math.Max(1, m_zoomPosition.X);
                    TimeSpan temp_double = old - _min;
                    double y = temp_double.TotalMilliseconds / width_beg;
                    double y1 = y * width_end;
                    temp_max = old.Add(TimeSpan.FromTicks((long)(y1) * TimeSpan.TicksPerMillisecond));
                    temp_min = _min;
                    zoom_CalculateAxisParameters(this.Width, temp_min, temp_max);
                    zoom_Paint();
                }
                else
                {
                    TimeSpan old = GetValueAtPosition(m_zoomStart.Y);
                    TimeSpan l_new = GetValueAtPosition(m_zoomPosition.Y);
                    m_zoomPosition.Y = GetPositionAtValue(l_new);
                    // _min sits at the bottom, so the pixels below the cursor set the scale and
                    // the pixels above extend the range to the new max.
                    float width_end = m_zoomPosition.Y;
                    float width_beg = (float)Math.Max(1, this.Height - m_zoomPosition.Y);
                    TimeSpan temp_double = old - _min;
                    double y = temp_double.TotalMilliseconds / width_beg;
                    double y1 = y * width_end;
                    temp_max = old.Add(TimeSpan.FromTicks((long)(y1) * TimeSpan.TicksPerMillisecond));
                    temp_min = _min;
                    zoom_CalculateAxisParameters(this.Height, temp_min, temp_max);
                    zoom_PaintVertical();
                }
            }
        }

        /// <summary>
        /// OnMouseUp applies the pending zoom or scroll to the axis.
        /// </summary>
        protected override void AxisControl_MouseUp(Object sender, MouseEventArgs e)
        {
            // Mouse-up without a mode only clears the drag start and restores the cursor.
            if (m_zoomingMode == Zooming.Empty)
            {
                m_zoomStart = PointF.Empty;
                this.Cursor = Cursors.Default;
            }
            else
            {
                this.Cursor = Cursors.Default;
                // Commits a MaxFixed drag with the same arithmetic as the move preview, but writes
                // _min and recalculates the committed scale. Clearing the mode makes later moves
                // do nothing.
                if (m_zoomingMode == Zooming.MaxFixed)
                {
                    PointF l_zoomPosition = e.Location;
                    if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    {
                        TimeSpan old = GetValueAtPosition(m_zoomStart.X);
                        TimeSpan l_new = GetValueAtPosition(l_zoomPosition.X);
                        l_zoomPosition.X = GetPositionAtValue(l_new);
                        float width_end = (float)Math.Max(1, this.Width - l_zoomPosition.X);
                        float width_beg = l_zoomPosition.X;
                        TimeSpan temp_double = _max - old;
                        double y = temp_double.TotalMilliseconds / width_end;
                        double y1 = y * width_beg;
                        _min = old.Add(TimeSpan.FromTicks((long)(-y1) * TimeSpan.TicksPerMillisecond));
                        CalculateAxisParameters(this.Width, _min, _max);
                        m_zoomStart = PointF.Empty;
                        m_zoomingMode = Zooming.Empty;
                        this.Invalidate();
                    }
                    else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        TimeSpan old = GetValueAtPosition(m_zoomStart.Y);
                        TimeSpan l_new = GetValueAtPosition(l_zoomPosition.Y);
                        l_zoomPosition.Y = GetPositionAtValue(l_new);
                        float width_end = (float)Math.Max(1, l_zoomPosition.Y);
                        float width_beg = this.Height - l_zoomPosition.Y;
                        TimeSpan temp_double = _max - old;
                        double y = temp_double.TotalMilliseconds / width_end;
                        double y1 = y * width_beg;
                        _min = old.Add(TimeSpan.FromTicks((long)(-y1) * TimeSpan.TicksPerMillisecond));
                        CalculateAxisParameters(this.Height, _min, _max);
                        m_zoomStart = PointF.Empty;
                        m_zoomingMode = Zooming.Empty;
                        this.Invalidate();
                    }
                }
                else if (m_zoomingMode == Zooming.MinFixed)
                {
                    // A NotSupportedException raised during the computation is ignored. The drag
                    // start, mode and repaint request are handled after the try either way.
                    try
                    {
                        PointF l_zoomPosition = e.Location;
                        if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                        {
                            TimeSpan old = GetValueAtPosition(m_zoomStart.X);
                            TimeSpan l_new = GetValueAtPosition(l_zoomPosition.X);
                            l_zoomPosition.X = GetPositionAtValue(l_new);
                            float width_end = this.Width - l_zoomPosition.X;
                            float width_beg = (float)Math.Max(1, l_zoomPosition.X);
                            TimeSpan temp_double = old - _min;
                            double y = temp_double.TotalMilliseconds / width_beg;
                            double y1 = y * width_end;
                            _max = old.Add(TimeSpan.FromTicks((long)(y1) * TimeSpan.TicksPerMillisecond));
                            CalculateAxisParameters(this.Width, _min, _max);
                        }
                        else
                        {
                            TimeSpan old = GetValueAtPosition(m_zoomStart.Y);
                            TimeSpan l_new = GetValueAtPosition(l_zoomPosition.Y);
                            l_zoomPosition.Y = GetPositionAtValue(l_new);
                            float width_end = l_zoomPosition.Y;
                            float width_beg = (float)Math.Max(1, this.Height - l_zoomPosition.Y);
                            TimeSpan temp_double = old - _min;
                            double y = temp_double.TotalMilliseconds / width_beg;
                            double y1 = y * width_end;
                            _max = old.Add(TimeSpan.FromTicks((long)(y1) * TimeSpan.TicksPerMillisecond));
                            CalculateAxisParameters(this.Height, _min, _max);
                        }
                    }
                    catch (NotSupportedException)
                    {
                    }
                    m_zoomStart = PointF.Empty;
                    m_zoomingMode = Zooming.Empty;
                    this.Invalidate();
                }
                else if (m_zoomingMode == Zooming.Scroll)
                {
                    // Commits a pan by shifting both committed bounds by the value difference
                    // between drag start and release, as in the preview.
                    PointF l_zoomPosition = e.Location;
                    if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    {
                        TimeSpan old = GetValueAtPosition(m_zoomStart.X);
                        TimeSpan l_new = GetValueAtPosition(l_zoomPosition.X);
                        TimeSpan temp = old - l_new;
                        _min = _min + temp;
                        _max = _max + temp;
                        CalculateAxisParameters(this.Width, _min, _max);
                    }
                    else
                    {
                        TimeSpan old = GetValueAtPosition(m_zoomStart.Y);
                        TimeSpan l_new = GetValueAtPosition(l_zoomPosition.Y);
                        TimeSpan temp = old - l_new;
                        _min = _min + temp;
                        _max = _max + temp;
                        CalculateAxisParameters(this.Height, _min, _max);
                    }
                    m_zoomStart = PointF.Empty;
                    m_zoomingMode = Zooming.Empty;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Calculate the parameter to display the axis with arguments.
        /// </summary>
        protected void zoom_CalculateAxisParameters(int l_LengthInPixel, TimeSpan l_min, TimeSpan l_max)
        {
            // An empty preview range returns at once instead of being widened, leaving the
            // previous preview lists in place.
            if (temp_min == temp_max)
            {
                return;
            }
            if (l_LengthInPixel >= 20)
            {
                // Same step search as CalculateAxisParameters, but on a local copy of
                // m_increaseIndex, so a preview never changes the committed step. Results go to
                // the temp_ fields and the m_zoom scale fields.
                TimeSpan l_zoomAxisRange = l_max.Subtract(l_min);
                int l_zoomIncreaseIndex = m_increaseIndex;
                temp_valueInc = m_SectionMultiplier[l_zoomIncreaseIndex];
                Graphics g = this.CreateGraphics();
                CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
                string s1 = TimeSpanToString(temp_beginValue, temp_valueInc);
                string s2 = TimeSpanToString(temp_endValue, temp_valueInc);
                double min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                double l_LegendLength = l_LengthInPixel / 3;
                temp_pixelPerMillisecond = l_LengthInPixel / l_zoomAxisRange.TotalMilliseconds;
                double pixel = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;

                int MaxTicks = m_TimeSpanSectionTicks[l_zoomIncreaseIndex];
                int temp = 0;
                if (pixel < min)
                {
                    while (pixel < min)
                    {
                        try
                        {
                            l_zoomIncreaseIndex++;
                            temp_valueInc = m_SectionMultiplier[l_zoomIncreaseIndex];
                            MaxTicks = m_TimeSpanSectionTicks[l_zoomIncreaseIndex];
                            CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
                            s1 = TimeSpanToString(temp_beginValue, temp_valueInc);
                            s2 = TimeSpanToString(temp_endValue, temp_valueInc);
                            min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                            temp_pixelPerMillisecond = l_LengthInPixel / l_zoomAxisRange.TotalMilliseconds;
                            pixel = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
                        }
                        catch (System.IndexOutOfRangeException)
                        {
                            // Past the end of the ladder, the same 7-day multiples are tried as in
                            // the committed search.
                            --l_zoomIncreaseIndex;
                            temp++;
                            temp_valueInc = new TimeSpan(temp * 7, 0, 0, 0);
                            MaxTicks = 6;
                            CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
                            s1 = TimeSpanToString(temp_beginValue, temp_valueInc);
                            s2 = TimeSpanToString(temp_endValue, temp_valueInc);
                            min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                            temp_pixelPerMillisecond = l_LengthInPixel / l_zoomAxisRange.TotalMilliseconds;
                            pixel = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
                            continue;
                        }
                    }

                }
                else
                {
                    // Steps down only while a smaller entry exists, and backs off one entry if its
                    // labels would overlap.
                    while (pixel > l_LegendLength && l_zoomIncreaseIndex > 0)
                    {
                        l_zoomIncreaseIndex--;
                        temp_valueInc = m_SectionMultiplier[l_zoomIncreaseIndex];
                        MaxTicks = m_TimeSpanSectionTicks[l_zoomIncreaseIndex];
                        s1 = TimeSpanToString(temp_beginValue, temp_valueInc);
                        s2 = TimeSpanToString(temp_endValue, temp_valueInc);
                        min = Math.Max(g.MeasureString(s1, this.Font).Width, g.MeasureString(s2, this.Font).Width) * 1.2f;
                        CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
                        temp_pixelPerMillisecond = l_LengthInPixel / l_zoomAxisRange.TotalMilliseconds;
                        l_LegendLength = l_LengthInPixel;
                        pixel = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
                        if (pixel < min)
                        {
                            l_zoomIncreaseIndex++;
                            temp_valueInc = m_SectionMultiplier[l_zoomIncreaseIndex];
                            MaxTicks = m_TimeSpanSectionTicks[l_zoomIncreaseIndex];
                            CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
                            temp_pixelPerMillisecond = l_LengthInPixel / l_zoomAxisRange.TotalMilliseconds;
                            pixel = m_pixelPerMillisecond * temp_valueInc.TotalMilliseconds;
                            l_LegendLength = pixel + 1;
                            break;
                        }
                    }
                }
                // Preview scales, in the same units as m_valuePerPixel, m_pixelPerTick and
                // m_pixelPerLittleTick.
                m_zoomValuePerPixel = l_zoomAxisRange.TotalMilliseconds / l_LengthInPixel;
                m_zoomPixelPerTick = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
                m_zoomPixelPerLittleTick = m_zoomPixelPerTick / (MaxTicks + 1);
                g.Dispose();
                // The label methods below overwrite the same shared tick and label lists the
                // committed axis uses. A preview replaces them until the next committed
                // recalculation.
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    zoom_calculateAxisLabels();
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    zoom_calculateAxisLabelsVertical();
            }
        }

        /// <summary>
        /// Calculates the linesBigUnits, linesLittleUnits and legendStrings.
        /// </summary>
        protected int zoom_calculateAxisLabels()
        {
            StringFormat sFormat = new StringFormat();
            sFormat.Alignment = StringAlignment.Far;
            sFormat.Alignment = StringAlignment.Center;
            // The shared lists are replaced, so after this call they describe the preview range.
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            PointF pointA, pointB;
            TimeSpan value = temp_beginValue;
            // Positions come from temp_min and temp_pixelPerMillisecond directly, because
            // GetPositionAtValue uses the committed range and scale.
            double position;
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                position = (double)(value.Subtract(temp_min).TotalMilliseconds * temp_pixelPerMillisecond);
            else
                position = (double)(this.Height - (value.Subtract(temp_min).TotalMilliseconds * temp_pixelPerMillisecond));

            int l = 1;
            double pixel = position - l * m_zoomPixelPerLittleTick;

            //draw the first LittleTicks
            while (pixel > 0)
            {
                pointA = new PointF((float)(pixel), m_ticBeginPosition);
                pointB = new PointF((float)(pixel), m_littleTicEndPosition);
                m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                l++;
                pixel = position - l * m_zoomPixelPerLittleTick;
            }

            l = 1;
            int labelIndex = 0;

            while (value <= temp_endValue)
            {
                // Grid entries here are shifted left by m_legendBuffer; the vertical variant adds
                // no shift.
                m_grid.Add((float)position - m_legendBuffer);
                m_linesBigUnits.Add(new UnitLine(new PointF((float)(position), m_ticBeginPosition), new PointF((float)(position), m_ticEndPosition)));
                m_legendPositionArray.Add(new PointF((float)(position), Math.Max(m_legendPosition, 0)));
                m_legendStrings.Add(TimeSpanToString(value, temp_valueInc));

                int i = 1;
                pixel = position + i * m_zoomPixelPerLittleTick;
                //fill in between
                if (value != temp_endValue)
                {
                    while (pixel < position + m_zoomPixelPerTick)
                    {
                        pointA = new PointF((float)pixel, m_ticBeginPosition);
                        pointB = new PointF((float)pixel, m_littleTicEndPosition);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        i++;
                        pixel = position + i * m_zoomPixelPerLittleTick;
                    }

                }
                else
                {
                    // After the last label, little ticks continue to the right edge, with l
                    // counting again from 1.
                    pixel = position + l * m_zoomPixelPerLittleTick;
                    while (pixel < this.Width)
                    {
                        pointA = new PointF((float)pixel, m_ticBeginPosition);
                        pointB = new PointF((float)pixel, m_littleTicEndPosition);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        l++;
                        pixel = position + l * m_zoomPixelPerLittleTick;
                    }

                }
                value += temp_valueInc;

                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    position = (double)(value.Subtract(temp_min).TotalMilliseconds * temp_pixelPerMillisecond);
                else
                    position = (double)(this.Height - (value.Subtract(temp_min).TotalMilliseconds * temp_pixelPerMillisecond));
                labelIndex++;
            }
            return m_legendStrings.Count;
        }
        /// <summary>
        /// Calculates the linesBigUnits, linesLittleUnits and legendStrings.
        /// </summary>
        protected int zoom_calculateAxisLabelsVertical()
        {
            StringFormat sFormat = new StringFormat();
            sFormat.Alignment = StringAlignment.Far;
            sFormat.Alignment = StringAlignment.Center;
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            PointF pointA, pointB;
            TimeSpan value = temp_beginValue;
            // Vertical position measured up from the bottom with the preview scale; leading ticks
            // run down to Height and trailing ones up to 0.
            double position = (double)(this.Height - (value.Subtract(temp_min).TotalMilliseconds * temp_pixelPerMillisecond));

            int l = 1;
            double pixel = position + l * m_zoomPixelPerLittleTick;

            //draw the first LittleTicks
            while (pixel < this.Height)
            {
                pointA = new PointF(m_ticBeginPosition, (float)(pixel));
                pointB = new PointF(m_littleTicEndPosition, (float)(pixel));
                m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                l++;
                pixel = position + l * m_zoomPixelPerLittleTick;
            }

            l = 1;
            int labelIndex = 0;
            while (value <= temp_endValue)
            {
                m_grid.Add((float)position);
                m_linesBigUnits.Add(new UnitLine(new PointF(m_ticBeginPosition, (float)position), new PointF(m_ticEndPosition, (float)position)));
                m_legendPositionArray.Add(new PointF(Math.Max(m_legendPosition, 0), (float)position));
                m_legendStrings.Add(TimeSpanToString(value, temp_valueInc));

                int i = 1;
                //fill in between
                if (value != temp_endValue)
                {
                    // Ticks fill the gap above each label, up to one preview major spacing.
                    pixel = position - i * m_zoomPixelPerLittleTick;
                    while (pixel > position - m_zoomPixelPerTick)
                    {
                        pointA = new PointF(m_ticBeginPosition, (float)pixel);
                        pointB = new PointF(m_littleTicEndPosition, (float)pixel);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        i++;
                        pixel = position - i * m_zoomPixelPerLittleTick;
                    }

                }
                else
                {
                    pixel = position - l * m_zoomPixelPerLittleTick;
                    while (pixel > 0)
                    {
                        pointA = new PointF(m_ticBeginPosition, (float)pixel);
                        pointB = new PointF(m_littleTicEndPosition, (float)pixel);
                        m_linesLittleUnits.Add(new UnitLine(pointA, pointB));
                        l++;
                        pixel = position - l * m_zoomPixelPerLittleTick;
                    }
                }

                value += temp_valueInc;

                position = (double)(this.Height - (value.Subtract(temp_min).TotalMilliseconds * temp_pixelPerMillisecond));
                labelIndex++;
            }
            return m_legendStrings.Count;
        }
        /// <summary>
        /// Method to draw the axis information.
        /// </summary>
        protected void zoom_Paint()
        {
            // Draws outside the paint cycle on a temporary Graphics. It clears the control, then
            // draws titles, little ticks, big ticks and finally labels, so labels land on top. The
            // Invalidate at mouse-up then requests a normal repaint.
            Graphics g = this.CreateGraphics();
            g.Clear(this.BackColor);
            StringFormat sformat = new StringFormat();
            // Titles only when m_labelOnOff is set: m_label left-aligned at x 0 and m_constantUnit
            // right-aligned against the far end.
            if (m_labelOnOff)
            {
                g.DrawString(m_label, m_Font_Bold, Brushes.Black, new PointF(0, m_titlePosition));
                sformat.Alignment = StringAlignment.Far;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    g.DrawString(m_constantUnit, m_Font_Bold, Brushes.Black, new PointF(this.Width, m_titlePosition), sformat);
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    g.DrawString(m_constantUnit, m_Font_Bold, Brushes.Black, new PointF(this.Height, m_titlePosition), sformat);
            }

            // Labels are centred horizontally on their anchors.
            sformat.Alignment = StringAlignment.Center;
            for (int l = 0; l < m_linesLittleUnits.Count; l++)
            {
                g.DrawLine(m_littleLegendPen, m_linesLittleUnits[l].Begin, m_linesLittleUnits[l].End);
            }
            for (int l = 0; l < m_linesBigUnits.Count; l++)
            {
                g.DrawLine(m_legendPen, m_linesBigUnits[l].Begin, m_linesBigUnits[l].End);
            }
            for (int i = 0; i < m_legendStrings.Count; i++)
            {
                g.DrawString(m_legendStrings[i], this.Font, Brushes.Black, m_legendPositionArray[i], sformat);
            }
            g.Dispose();
        }

        /// <summary>
        /// Method to draw the axis information.
        /// </summary>
        protected void zoom_PaintVertical()
        {
            Graphics g = this.CreateGraphics();
            g.Clear(this.BackColor);

            // Translating by Height and rotating by -90 degrees maps a text point (x, y) to (y,
            // Height - x). The titles therefore read upward along the axis, with m_label starting
            // at the bottom and m_constantUnit ending at the top.
            Matrix rotateMatrix = new Matrix();
            Matrix OldMatrix = g.Transform;

            rotateMatrix.Translate(0f, this.Height);
            rotateMatrix.RotateAt(-90, new PointF(0, 0));
            g.Transform = rotateMatrix;

            StringFormat sformat = new StringFormat();
            if (m_labelOnOff)
            {
                g.DrawString(m_label, m_Font_Bold, Brushes.Black, new PointF(0, m_titlePosition));
                sformat.Alignment = StringAlignment.Far;
                g.DrawString(m_constantUnit, m_Font_Bold, Brushes.Black, new PointF(this.Height, m_titlePosition), sformat);
            }

            // The original transform is restored so ticks and labels use the control's own
            // coordinates.
            g.Transform = OldMatrix;

            // Labels are centred vertically on their ticks. On a left axis the text ends at the
            // anchor; on a right axis it starts there.
            sformat.LineAlignment = StringAlignment.Center;
            if (m_position == Positioning.Left) sformat.Alignment = StringAlignment.Far;
            if (m_position == Positioning.Right) sformat.Alignment = StringAlignment.Near;

            for (int l = 0; l < m_linesLittleUnits.Count; l++)
                g.DrawLine(m_littleLegendPen, m_linesLittleUnits[l].Begin, m_linesLittleUnits[l].End);

            for (int l = 0; l < m_linesBigUnits.Count; l++)
                g.DrawLine(m_legendPen, m_linesBigUnits[l].Begin, m_linesBigUnits[l].End);

            for (int i = 0; i < m_legendStrings.Count; i++)
            {
                g.DrawString(m_legendStrings[i], this.Font, Brushes.Black, m_legendPositionArray[i], sformat);
            }
            g.Dispose();
        }
        #endregion
    }
    #endregion
}
