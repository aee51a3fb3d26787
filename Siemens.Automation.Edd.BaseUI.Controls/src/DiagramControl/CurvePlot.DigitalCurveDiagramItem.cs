/*
 * Turns timestamped samples of one bit of a digital signal into step-shaped pixel paths for a
 * curve plotted against a DateTimeAxisControl. AddDataPoint appends each sample to the shared x, y
 * and y-max lists under their locks and, once enough pixel points are pending, calls
 * CalculateCurveLine. That method picks the continuous strip layout when the axis SplitTime is
 * zero and the sweep layout otherwise. Both layouts copy the lists under lock, rebuild
 * m_curveOutline from scratch as Line paths joined by two-point NaN paths across missing samples,
 * and end with SetMarkers. CurveValueAt_X reads the same lists back to report the level under a
 * pixel column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Control for the visualisation of DigitalCurveDiagramItems.
    /// </summary>
    /// <remarks>
    /// <para>This enables the visualisation for data which need a flexible X-Axis. The values sets (XValues and YValues) can also
    /// be updated, if new data comes in.</para>
    /// <para>Use CalculateCurveLine() to initialize a column of PointF consisting of the visible values</para>
    /// </remarks>
    public class DigitalCurveDiagramItem : CurveDiagramItem
    {
        #region -> Member

        /// <summary>
        /// Passed with every sample to DigitalAxisControl.GetPositionAtValue to choose the vertical
        /// position; a new value takes effect at the next recalculation.
        /// </summary>
        internal int m_bit;

        /// <summary>
        /// Gets and sets the bit, which should be read out.
        /// </summary>
        public int Bit
        {
            get { return m_bit; }
            set { m_bit = value; }
        }

        #endregion

        #region -> Public function calls

        /// <summary>
        /// Passes every argument unchanged to CurveDiagramItem; Bit stays 0 until it is set.
        /// </summary>
        public DigitalCurveDiagramItem(string id, string label, Color lineColor, ValueItemType type, bool emphasis, PointStyle pointStyle, string help)
            : base(id, label, lineColor, type, emphasis, pointStyle, help)
        {
        }

        /// <summary>
        /// Puts the reduced curve into the position array and reduces the number of points for the moving curve.
        /// </summary>
        internal override void calculateReducedCurveLine()
        {
            // The digital curve has no reduced form, so a reduced request rebuilds the full curve.
            CalculateCurveLine();
        }
        /// <summary>
        /// Puts the values into the position array.
        /// </summary>
        internal override void CalculateCurveLine()
        {
            // Without both axes nothing can be mapped to pixels, so the previous outline stays.
            // Only an x-axis whose exact type is DateTimeAxisControl is handled; any other type,
            // including a derived one, leaves the outline unchanged.
            if (m_xAxis == null || m_yAxis == null) return;

            if (m_xAxis.GetType() == typeof(DateTimeAxisControl))
            {
                if ((m_xAxis as DateTimeAxisControl).SplitTime.Ticks == 0)
                {
                    CalculateCurveLineStripScope();
                    return;
                }
                CalculateCurveLineSweep();
            }
        }

        /// <summary>
        /// This function is used to draw a CurveDiagramItem continously, if the implemented XAxis is a DateTimeAxisControl.
        /// </summary>
        override internal void CalculateCurveLineStripScope()
        {
            // With no sample added yet, the old outline is kept.
            if (!m_hasValues)
                return;
            DateTime[] datetimeValues;
            double[] doubleValues;
            // Each list is copied under its own lock, so the loop below works on a stable snapshot
            // while AddDataPoint keeps appending. The two copies are taken at different moments,
            // so their lengths can differ, and the loop stops at the shorter one.
            lock (m_x_DateTimeValues)
            {
                datetimeValues = new DateTime[m_x_DateTimeValues.Count];
                try
                {
                    m_x_DateTimeValues.CopyTo(datetimeValues);
                }
                catch (ArgumentException ex)
                {
                    // A failed copy returns before anything is cleared, so the outline from the
                    // last successful run stays visible.
                    Trace.WriteLine(ex.Message + " - lock{} malfunction!");
                    return;
                }
            }
            lock (m_y_DoubleValues)
            {
                doubleValues = new double[m_y_DoubleValues.Count];
                try
                {
                    m_y_DoubleValues.CopyTo(doubleValues);
                }
                catch (ArgumentException ex)
                {
                    Trace.WriteLine(ex.Message + " - lock{} malfunction!");
                    return;
                }
            }
            // Start calculation
            CurveDiagramItem.CurveGraphicsPath curve = new CurveDiagramItem.CurveGraphicsPath();
            List<PointF> points = new List<PointF>();

            // Set by a NaN sample and cleared by the next valid one, which then closes the running
            // Line path and bridges the gap.
            bool naNMode = false;

            m_dataPoints.Clear();
            m_curveOutline.Clear();

            // PointF.Empty means no valid sample has been placed yet, so the first point gets no
            // step corner.
            PointF lastPoint = PointF.Empty;

            for (int i = 0; i < datetimeValues.Length && i < doubleValues.Length; i++)
            {
                if (Double.IsNaN(doubleValues[i]))
                {
                    naNMode = true;
                    continue;
                }
                // Pixel position is the axis position less the x-axis legend buffer, and less
                // m_yOffset vertically.
                PointF point = new PointF((float)(m_xAxis as DateTimeAxisControl).GetPositionAtValue(datetimeValues[i]) - (float)m_xAxis.LegendBuffer,
                                    (float)((m_yAxis as DigitalAxisControl).GetPositionAtValue(doubleValues[i], m_bit) - m_yOffset));
                if (naNMode)
                {
                    naNMode = false;
                    // A gap before the first valid sample adds nothing. Otherwise the points so
                    // far become a Line path when there are at least two, and a two-point NaN path
                    // joins the last point before the gap to this one.
                    if (points.Count > 0)
                    {
                        PointF[] pfArray = new PointF[2];
                        pfArray[0] = points[points.Count - 1];
                        pfArray[1] = point;
                        if (points.Count > 1)
                        {
                            curve = new CurveGraphicsPath(points.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line);
                            m_curveOutline.Add(curve);
                            curve = null;
                        }
                        points.Clear();
                        CurveGraphicsPath cgp = new CurveGraphicsPath(pfArray, CurveGraphicsPath.LineGraphicsPathType.NaN);
                        m_curveOutline.Add(cgp);
                        cgp = null;
                    }
                }
                // Keeps the curve rectangular: when the level changes, a corner at the new X and
                // the old Y is inserted. For pixels (10,50) then (20,30) the path runs (10,50),
                // (20,50), (20,30). After a gap lastPoint still holds the pre-gap point, so the
                // new path opens with such a corner.
                if (lastPoint != (PointF)Point.Empty && lastPoint.Y != point.Y)
                {
                    PointF addPoint = new PointF(point.X, lastPoint.Y);
                    points.Add(addPoint);
                }
                points.Add(point);
                lastPoint = point;
            }
            // A single leftover point cannot form a line and is dropped.
            if (points.Count > 1)
            {
                curve = new CurveDiagramItem.CurveGraphicsPath(points.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line);
                m_curveOutline.Add(curve);
            }
            curve = null;

            SetMarkers();
        }

        /// <summary>
        /// This function is used to draw a CurveDiagramItem intermittently, if the implemented XAxis is a DateTimeAxisControl.
        /// </summary>
        override internal void CalculateCurveLineSweep()
        {
            if (!m_hasValues)
                return;

            DateTime[] datetimeValues;
            // Unlike the strip layout, a failing copy here is not caught and propagates to the
            // caller.
            lock (m_x_DateTimeValues)
            {
                datetimeValues = new DateTime[m_x_DateTimeValues.Count];
                m_x_DateTimeValues.CopyTo(datetimeValues);
            }

            double[] doubleValues;
            lock (m_y_DoubleValues)
            {
                doubleValues = new double[m_y_DoubleValues.Count];
                m_y_DoubleValues.CopyTo(doubleValues);
            }

            DateTimeAxisControl xAxis = m_xAxis as DateTimeAxisControl;

            CurveDiagramItem.CurveGraphicsPath curve = new CurveDiagramItem.CurveGraphicsPath();
            List<PointF> smallBatchOfValues = new List<PointF>();

            PointF point;
            PointF addPoint = PointF.Empty;

            bool naNMode = false;
            // rightSideMode turns true once samples later than SplitTime are reached. breakFlag
            // stays true unless the pre-window level was already drawn up to SplitTime, and tells
            // the crossing step whether it must still extend the level to SplitTime itself.
            bool rightSideMode = false;
            bool breakFlag = true;

            m_dataPoints.Clear();
            m_curveOutline.Clear();

            // Samples older than the axis minimum lie outside the window; the first sample at or
            // after it starts the drawing.
            DateTime maxStarttime = xAxis.MinValue;

            // Fewer than two samples leave the outline empty, because it was already cleared.
            if (datetimeValues.Length < 2)
                return;

            int begin1 = 0;
            for (; begin1 < datetimeValues.Length; begin1++)
            {
                if ((datetimeValues[begin1] >= maxStarttime))
                    break;
            }

            // Every sample is older than the window, so nothing is drawn.
            if (begin1 > datetimeValues.Length - 1)
                return;

            // lastIndex walks back over NaN samples to the last valid value before the window, and
            // begin2 walks forward to the first valid one inside it. Skipping any NaN sets
            // naNMode. The backward walk stops at index 0 without testing that sample.
            int lastIndex = begin1 - 1;
            int begin2 = begin1;
            while (lastIndex > 0)
            {
                if (Double.IsNaN(doubleValues[lastIndex]))
                {
                    lastIndex--;
                    naNMode = true;
                }
                else
                    break;
            }

            while (begin2 < doubleValues.Length - 1)
            {
                if (Double.IsNaN(doubleValues[begin2]))
                {
                    begin2++;
                    naNMode = true;
                }
                else
                    break;
            }

            // With a valid value on both sides of the window start, the level from before the
            // window is drawn from the axis start, so the line does not begin partway across the
            // plot.
            if (begin1 > 0 && !Double.IsNaN(doubleValues[lastIndex]) && !Double.IsNaN(doubleValues[begin2]))
            {
                // Here the window start precedes SplitTime but the first visible sample follows
                // it. The old level is drawn flat from the axis start to 1 ms before SplitTime,
                // and breakFlag is cleared so the crossing step does not draw it again.
                if (datetimeValues[begin2] > xAxis.SplitTime && datetimeValues[lastIndex] < xAxis.SplitTime)
                {
                    float xPos = (float)xAxis.GetPositionAtValue(maxStarttime) - (float)m_xAxis.LegendBuffer;
                    float yPos = (float)((m_yAxis as DigitalAxisControl).GetPositionAtValue(doubleValues[lastIndex], m_bit) - m_yOffset);
                    if (yPos < (float)-1E6)
                        yPos = (float)-1E6;
                    if (yPos > (float)1E7)
                        yPos = (float)1E7;
                    PointF point1 = new PointF(xPos, yPos);
                    float time = (float)xAxis.GetPositionAtValue(xAxis.SplitTime.AddMilliseconds(-1)) - (float)m_xAxis.LegendBuffer;
                    PointF point2 = new PointF(time, yPos);
                    smallBatchOfValues.Add(point1);
                    smallBatchOfValues.Add(point2);
                    breakFlag = false;
                    // When NaN samples lie next to the window start, this flat piece is emitted as
                    // a NaN path instead of a Line.
                    if (naNMode)
                    {
                        if (smallBatchOfValues.Count > 1)
                        {
                            curve = new CurveDiagramItem.CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveDiagramItem.CurveGraphicsPath.LineGraphicsPathType.NaN);
                            m_curveOutline.Add(curve);
                            curve = null;

                        }
                        smallBatchOfValues.Clear();
                    }

                }
                else if (datetimeValues[begin2] < xAxis.SplitTime && datetimeValues[lastIndex] < xAxis.SplitTime)
                {
                    float xPos = (float)xAxis.GetPositionAtValue(maxStarttime) - (float)m_xAxis.LegendBuffer;
                    float yPos = (float)((m_yAxis as DigitalAxisControl).GetPositionAtValue(doubleValues[lastIndex], m_bit) - m_yOffset);
                    PointF point1 = new PointF(xPos, yPos);
                    xPos = (float)xAxis.GetPositionAtValue(datetimeValues[begin2]) - (float)m_xAxis.LegendBuffer;
                    yPos = (float)((m_yAxis as DigitalAxisControl).GetPositionAtValue(doubleValues[begin2], m_bit) - m_yOffset);

                    PointF point2 = new PointF(xPos, yPos);

                    smallBatchOfValues.Add(point1);
                    if (point1.Y != point2.Y)
                    {
                        PointF addPoint2 = new PointF(point2.X, point1.Y);
                        smallBatchOfValues.Add(addPoint2);
                    }
                    smallBatchOfValues.Add(point2);

                    m_dataPoints.Add(point2);

                    addPoint = point2;
                    // Without a gap the first visible sample is already in the batch, so begin2
                    // moves past it. After a gap the piece becomes a NaN path, and the main loop
                    // starts again at that sample with no corner, because addPoint already holds
                    // it.
                    if (naNMode)
                    {
                        if (smallBatchOfValues.Count > 1)
                        {
                            curve = new CurveDiagramItem.CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveDiagramItem.CurveGraphicsPath.LineGraphicsPathType.NaN);
                            m_curveOutline.Add(curve);
                            curve = null;

                        }
                        smallBatchOfValues.Clear();
                        naNMode = false;
                    }
                    else
                        begin2++;
                }
                else
                {
                    Trace.WriteLine("Seltener Fall: (xValuesCopy[begin1] > xAxis.SplitTime)");
                }
            }
            else if (begin1 == 0 && datetimeValues[begin1] > xAxis.SplitTime)
            {
                rightSideMode = true;
            }


            // Walks the visible samples from begin2, adding step points to smallBatchOfValues and
            // flushing it into m_curveOutline at NaN gaps and at the SplitTime crossing.
            for (int i = begin2; i < datetimeValues.Length; i++)
            {
                if (Double.IsNaN(doubleValues[i]))
                {
                    naNMode = true;
                    continue;
                }
                float xPos = (float)xAxis.GetPositionAtValue(datetimeValues[i]) - (float)m_xAxis.LegendBuffer;
                float yPos = (float)((m_yAxis as DigitalAxisControl).GetPositionAtValue(doubleValues[i], m_bit) - m_yOffset);
                // Y is limited to the range -1E6 to 1E7 pixels, as in the pre-window step; the
                // strip layout has no such limit.
                if (yPos < (float)-1E6)
                    yPos = (float)-1E6;
                if (yPos > (float)1E7)
                    yPos = (float)1E7;

                point = new PointF(xPos, yPos);

                // A gap that ends before SplitTime, or anywhere after the crossing, is closed as
                // in the strip layout. A gap that ends at the crossing sample itself is handled in
                // the crossing block below.
                if (naNMode && (datetimeValues[i] < xAxis.SplitTime || rightSideMode))
                {
                    naNMode = false;
                    if (smallBatchOfValues.Count > 0)
                    {
                        PointF[] pfArray = new PointF[2];
                        pfArray[0] = smallBatchOfValues[smallBatchOfValues.Count - 1];
                        pfArray[1] = point;
                        if (smallBatchOfValues.Count > 1)
                        {
                            curve = new CurveDiagramItem.CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveDiagramItem.CurveGraphicsPath.LineGraphicsPathType.Line);
                            m_curveOutline.Add(curve);
                            curve = null;
                        }
                        smallBatchOfValues.Clear();

                        CurveGraphicsPath cgp = new CurveGraphicsPath(pfArray, CurveGraphicsPath.LineGraphicsPathType.NaN);
                        m_curveOutline.Add(cgp);
                        cgp = null;
                    }
                }
                // First sample later than SplitTime: the running batch is closed at SplitTime and
                // a new one begins just after it, carrying the previous level across.
                if (datetimeValues[i] > xAxis.SplitTime && !rightSideMode)
                {
                    rightSideMode = true;
                    PointF lastPoint;

                    // lastPoint is the level to carry. It is the sample itself if nothing valid
                    // precedes it; the pre-window sample placed at its time less AxisRange if the
                    // batch is empty; otherwise the last point of the batch.
                    if (smallBatchOfValues.Count == 0 && (lastIndex < 0 || Double.IsNaN(doubleValues[lastIndex])))
                    {
                        lastPoint = point;
                    }
                    else if (smallBatchOfValues.Count == 0)
                    {
                        xPos = (float)xAxis.GetPositionAtValue(datetimeValues[lastIndex].Subtract(xAxis.AxisRange)) - (float)m_xAxis.LegendBuffer;
                        yPos = (float)((m_yAxis as DigitalAxisControl).GetPositionAtValue(doubleValues[lastIndex], m_bit) - m_yOffset);

                        if (yPos < (float)-1E6)
                            yPos = (float)-1E6;
                        if (yPos > (float)1E7)
                            yPos = (float)1E7;

                        lastPoint = new PointF(xPos, yPos);
                    }
                    else
                    {
                        lastPoint = smallBatchOfValues[smallBatchOfValues.Count - 1];
                    }

                    // The level has not yet been drawn to SplitTime. A point 1 ms before SplitTime
                    // at that level ends the batch; inside a NaN gap, the batch is closed instead
                    // and a NaN path leads to that point.
                    if (breakFlag)
                    {
                        float xPos2 = (float)xAxis.GetPositionAtValue(datetimeValues[i].Add(xAxis.AxisRange)) - (float)m_xAxis.LegendBuffer;
                        PointF savePoint2 = new PointF((float)xAxis.GetPositionAtValue(xAxis.SplitTime.AddMilliseconds(-1)) - (float)m_xAxis.LegendBuffer, lastPoint.Y);

                        if (naNMode && smallBatchOfValues.Count > 0)
                        {
                            PointF[] pfArray = new PointF[2];
                            pfArray[0] = smallBatchOfValues[smallBatchOfValues.Count - 1];
                            pfArray[1] = savePoint2;
                            if (smallBatchOfValues.Count > 1)
                            {
                                curve = new CurveDiagramItem.CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveDiagramItem.CurveGraphicsPath.LineGraphicsPathType.Line);
                                m_curveOutline.Add(curve);
                                curve = null;
                            }
                            smallBatchOfValues.Clear();

                            CurveGraphicsPath cgp = new CurveGraphicsPath(pfArray, CurveGraphicsPath.LineGraphicsPathType.NaN);
                            m_curveOutline.Add(cgp);
                            cgp = null;
                        }
                        else
                        {
                            smallBatchOfValues.Add(savePoint2);
                            if (smallBatchOfValues.Count > 1)
                            {
                                curve = new CurveDiagramItem.CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveDiagramItem.CurveGraphicsPath.LineGraphicsPathType.Line);
                                m_curveOutline.Add(curve);
                                curve = null;

                            }
                        }
                    }
                    else
                    {
                        // The pre-window step already reached SplitTime, so only the batch is
                        // flushed.
                        if (smallBatchOfValues.Count > 1)
                        {
                            curve = new CurveDiagramItem.CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveDiagramItem.CurveGraphicsPath.LineGraphicsPathType.Line);
                            m_curveOutline.Add(curve);
                            curve = null;
                        }
                    }
                    smallBatchOfValues.Clear();

                    if (i > 0)
                    {
                        // The curve restarts 1 ms after SplitTime at the carried level, with a
                        // corner if the level changes. Inside a gap this restart piece becomes a
                        // NaN path and the batch is emptied, so the next sample attaches through a
                        // corner at this sample's level via addPoint.
                        if (naNMode)
                        {
                            naNMode = false;
                            int temp = i - 1;
                            while (temp > 0 && Double.IsNaN(doubleValues[temp])) { temp--; }
                            PointF savePoint1 = new PointF((float)xAxis.GetPositionAtValue(xAxis.SplitTime.AddMilliseconds(1)) - (float)m_xAxis.LegendBuffer, lastPoint.Y);
                            smallBatchOfValues.Add(savePoint1);
                            if (savePoint1.Y != point.Y)
                            {
                                addPoint = new PointF(point.X, savePoint1.Y);
                                smallBatchOfValues.Add(addPoint);
                            }
                            if (smallBatchOfValues.Count > 1)
                            {
                                CurveGraphicsPath cgp = new CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveGraphicsPath.LineGraphicsPathType.NaN);
                                m_curveOutline.Add(cgp);
                                cgp = null;
                            }
                            smallBatchOfValues.Add(point);

                            addPoint = point;
                            smallBatchOfValues.Clear();
                        }
                        else
                        {
                            xPos = (float)xAxis.GetPositionAtValue(xAxis.SplitTime.AddMilliseconds(1)) - (float)m_xAxis.LegendBuffer;
                            PointF savePoint1 = new PointF(xPos, lastPoint.Y);
                            smallBatchOfValues.Add(savePoint1);
                            if (savePoint1.Y != point.Y)
                            {
                                addPoint = new PointF(point.X, savePoint1.Y);
                                smallBatchOfValues.Add(addPoint);
                            }

                            smallBatchOfValues.Add(point);

                            addPoint = point;
                        }
                    }



                }
                else
                {
                    // Ordinary step as in the strip layout, measured from addPoint, which holds
                    // the last placed point.
                    if (addPoint != (PointF)Point.Empty && addPoint.Y != point.Y)
                    {
                        PointF addPoint2 = new PointF(point.X, addPoint.Y);
                        smallBatchOfValues.Add(addPoint2);
                    }

                    smallBatchOfValues.Add(point);

                    addPoint = point;
                }
            }

            // A remaining batch of two or more points becomes the final Line path.
            if (smallBatchOfValues.Count > 1)
            {
                curve = new CurveDiagramItem.CurveGraphicsPath(smallBatchOfValues.ToArray(), CurveDiagramItem.CurveGraphicsPath.LineGraphicsPathType.Line);
                m_curveOutline.Add(curve);
            }
            curve = null;

            SetMarkers();
        }


        /// <summary>
        /// Samples for any x-axis other than exactly DateTimeAxisControl are dropped. The three
        /// lists are locked in the order x, y, y-max, and any code holding more than one of them
        /// must take them in that same order to avoid deadlock. The sample is also mapped to a
        /// pixel in m_dataPoints; once that list holds more than 8 entries the whole curve is
        /// rebuilt, and the rebuild layouts clear that list.
        /// </summary>
        public override void AddDataPoint(DateTime xValue, double yValue)
        {
            if (m_xAxis.GetType() != typeof(DateTimeAxisControl))
                return;

            m_hasValues = true;

            lock (m_x_DateTimeValues)
            {
                lock (m_y_DoubleValues)
                {
                    lock (m_y_DoubleMaxValues)
                    {
                        m_x_DateTimeValues.Add(xValue);
                        m_y_DoubleValues.Add(yValue);
                        m_y_DoubleMaxValues.Add(yValue);
                    }
                }
            }

            float xPos = (float)(m_xAxis as DateTimeAxisControl).GetPositionAtValue(xValue) - (float)m_xAxis.LegendBuffer;
            float yPos = (float)((m_yAxis as DigitalAxisControl).GetPositionAtValue(yValue, m_bit) - m_yOffset);
            m_dataPoints.Add(new PointF(xPos, yPos));

            if (m_dataPoints.Count > 8) CalculateCurveLine();
        }

        /// <summary>
        /// Reports a value only for a DateTime x-axis with a bool-typed y-axis. Reduced drawing, an
        /// empty curve or any other axis combination returns false without touching the list.
        /// </summary>
        internal override bool CurveValueAt_X(float pixelOfInterest, ref List<CurveValue> intersectionPoints)
        {
            if (m_flag == drawFlags.reduced)
                return false;

            if (m_x_DateTimeValues.Count == 0 && m_x_DoubleValues.Count == 0)
                return false;

            if (XAxisType == typeof(double))
                return false;
            else if (XAxisType == typeof(DateTime))
            {
                if (YAxisType == typeof(double))
                    return false;
                else if (YAxisType == typeof(bool))
                    return CurveValueAt_datetime_boolean(pixelOfInterest, XAxis as DateTimeAxisControl, m_x_DateTimeValues, YAxis as DigitalAxisControl, m_y_DoubleValues, ref intersectionPoints);
            }
            return false;
        }
        /// <summary>
        /// Adds to the shared list the level of the curve at a pixel column. Because the curve is a
        /// step line, the level between two samples is the value of the earlier one.
        /// </summary>
        internal bool CurveValueAt_datetime_boolean(float pixelOfInterest, DateTimeAxisControl axis1, List<DateTime> values1, DigitalAxisControl axis2, List<double> values2, ref List<CurveValue> intersectionPoints)
        {
            if (m_flag == drawFlags.reduced)
                return false;

            if (values1.Count == 0)
                return false;

            float oldPos = 0, currentPos = 0, yPos = 0;
            int i = 0;

            // Converts the pixel column back to a time, adding back the legend buffer that the
            // stored positions subtract.
            DateTime timeOfInterest = axis1.GetDateTimeValueAtPosition(pixelOfInterest + axis1.LegendBuffer);

            // A single sample is reported only if it lies within 5 pixels of the column, with its
            // value and time in general format.
            if (values1.Count == 1)
            {
                oldPos = axis1.GetPositionAtValue(values1[0]) - axis1.LegendBuffer;
                yPos = axis2.GetPositionAtValue(values2[0], m_bit) - axis2.LegendBuffer;
                if (Math.Abs(oldPos - pixelOfInterest) < 5)
                {
                    intersectionPoints.Add(new CurveValue(string.Format("{0:G}", values2[0]),
                                            string.Format("{0:G}", values1[0]),
                                            new PointF(pixelOfInterest, yPos),
                                            true, 0));
                    return true;
                }
                return false;
            }
            else
            {
                // Every adjacent pair that strictly brackets the time, in either order, adds the
                // earlier sample's value rounded to a whole number, passing i. A sample exactly at
                // the time matches neither neighbouring pair.
                for (i = 1; i < values1.Count; i++)
                {
                    oldPos = 0;
                    currentPos = 0;
                    yPos = 0;

                    oldPos = axis1.GetPositionAtValue(values1[i - 1]) - axis1.LegendBuffer;
                    currentPos = axis1.GetPositionAtValue(values1[i]) - axis1.LegendBuffer;

                    if (values1[i - 1] < timeOfInterest && values1[i] > timeOfInterest ||
                        values1[i - 1] > timeOfInterest && values1[i] < timeOfInterest)
                    {
                        if (m_lineVisible)  // Removes the intersections of the hidden lines.
                        {
                            intersectionPoints.Add(new CurveValue(string.Format("{0:0}", values2[i - 1]),
                                                    string.Format("{0:G}", timeOfInterest),
                                                    new PointF(pixelOfInterest, axis2.GetPositionAtValue(values2[i - 1], m_bit) - axis2.LegendBuffer),
                                                    false, i));
                        }
                    }
                }
            }
            // The count includes entries that were already in the list when it was passed in, so
            // true can also come from entries added before this call.
            if (intersectionPoints.Count == 0)
                return false;
            if (i == 0)
                return false;
            return true;
        }
        #endregion
    }
}
