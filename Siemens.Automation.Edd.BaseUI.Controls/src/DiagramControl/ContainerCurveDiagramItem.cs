/*
 * Holds a diagram's curves and answers range queries over them. It gives the value range of all
 * curves on one axis ID, and the pixel extent in Y widened by a 20-pixel buffer. AddCurve ignores
 * repeated IDs, hands each new curve the next point style in a cycle of seven and attaches its
 * axes. Print and the UpdateCurveData overloads route drawing and new data to curves by ID.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    internal class ContainerCurveDiagramItem : List<CurveDiagramItem>
    {
        /// <summary>
        /// Next point style to hand out; it runs 1 to 7 and then wraps back to 1.
        /// </summary>
        private int m_curvePointStyleDealer;

        public ContainerCurveDiagramItem()
        {
            this.m_curvePointStyleDealer = 1;
        }

        /// <summary>
        /// A curve adds its X minimum when its X axis has the ID; otherwise it adds its Y minimum
        /// when its Y axis has the ID. If no curve matches, the result stays positive infinity.
        /// </summary>
        internal double FindMin(String AxisID)
        {
            double xMin = double.PositiveInfinity;
            double yMin = double.PositiveInfinity;
            foreach(CurveDiagramItem c in this)
            {
                if(c.XAxis.ID == AxisID)
                {
                    xMin = Math.Min(xMin, c.FindXMin());
                }
                else if(c.YAxis.ID == AxisID)
                {
                    yMin = Math.Min(yMin, c.FindYMin());
                }
            }
            return Math.Min(xMin, yMin);
        }

        /// <summary>
        /// Mirror of FindMin; returns negative infinity when no curve uses the axis ID.
        /// </summary>
        internal double FindMax(String AxisID)
        {
            double xMax = double.NegativeInfinity;
            double yMax = double.NegativeInfinity;

            foreach (CurveDiagramItem c in this)
            {
                if(c.XAxis.ID == AxisID)
                {
                    xMax = Math.Max(xMax, c.FindXMax());
                }
                else if(c.YAxis.ID == AxisID)
                {
                    yMax = Math.Max(yMax, c.FindYMax());
                }
            }
            return Math.Max(xMax, yMax);
        }

        internal double FindYPixelMin()
        {
            //We do not know/use Min-Marker-Size. 
            //It might be the case, that the marker graphic has a greater dimension than the line width.
            //Therefore: We use 20 pixels as buffer.
            if (Count == 0)
                return double.PositiveInfinity;

            // The first curve is always counted whatever its visibility; later curves count only
            // when ItemVisibel is set. For example, minimums of 120 and 80 give 60.
            double yPixelMin = this[0].FindYPixelMin() - 20;
            for (int x = 1; x < Count; x++)
            {
                if (this[x].ItemVisibel)
                    yPixelMin = Math.Min(yPixelMin, this[x].FindYPixelMin() - 20);
            }

            return yPixelMin;
        }

        internal double FindYPixelMax()
        {
            //We do not know/use Min-Marker-Size. 
            //It might be the case, that the marker graphic has a greater dimension than the line width.
            //Therefore: We use 20 pixels as buffer.
            if (Count == 0)
                return double.NegativeInfinity;

            // Same rule as FindYPixelMin with +20; maximums of 300 and 340 give 360.
            double yPixelMax = this[0].FindYPixelMax() + 20;
            for (int x = 1; x < Count; x++)
            {
                if (this[x].ItemVisibel)
                    yPixelMax = Math.Max(yPixelMax, this[x].FindYPixelMax() + 20);
            }
            return yPixelMax;
        }

        internal CurveDiagramItem GetCurve(String ID)
        {
            foreach(CurveDiagramItem c in this)
            {
                if(c.Id == ID)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// A null curve or an ID already in the list leaves the list and the style counter
        /// unchanged.
        /// </summary>
        internal  void AddCurve(CurveDiagramItem curve, AxisControl xAxis, AxisControl yAxis)
        {
            if (curve == null)
                return;

            //Die CurveID sollte nicht mehrfach vorkommen, bzw. es darf nicht von demselben Bauteil mehrfach die selbe Kurve angefordert werden.
            //Unabhängig von irgendwelchen Koordinaten.
            if (CalcCurveIDExist(curve.Id))
                return;
            
            // Styles cycle 1, 2, …, 7, 1, so the eighth curve added gets the same style as the
            // first.
            curve.MarkerBase.Style = (PointStyle)m_curvePointStyleDealer;
            this.m_curvePointStyleDealer++;
            if (this.m_curvePointStyleDealer == 8)
            {
                this.m_curvePointStyleDealer = 1;
            }

            // The axes are set before the curve joins the list, so the curve has them once the
            // list holds it.
            curve.SetXAxis(xAxis);
            curve.SetYAxis(yAxis);
            this.Add(curve);
        }

        internal void Print(Graphics g)
        {
            ForEach(delegate(CurveDiagramItem curve)
            {
                // Shifts the origin down to the curve's Y axis so the curve draws in that axis's
                // coordinates. The matching negative shift afterwards restores the transform for
                // the next curve.
                g.TranslateTransform(0, curve.YAxis.Location.Y);
                curve.Print(g);
                g.TranslateTransform(0, -curve.YAxis.Location.Y);
            });
        }
        /// <summary>
        /// Every curve with the ID is updated, not just the first, each under a lock on the curve
        /// object.
        /// </summary>
        public void UpdateCurveData(String curveID, double[] valueX, double[] valueY1, double[] valueY2, Int32 flag)
        {
            ForEach(delegate(CurveDiagramItem curve)
            {
                if (curve.Id == curveID)
                {
                    lock (curve)
                    {
                        curve.UpdateCurveData(valueX, valueY1, valueY2, flag);
                    }
                }
            });
        }
        public void UpdateCurveData(String curveID, double[] valueX, DateTime[] valueY1, DateTime[] valueY2, Int32 flag)
        {
            ForEach(delegate(CurveDiagramItem curve)
            {
                if (curve.Id == curveID)
                {
                    lock (curve)
                    {
                        curve.UpdateCurveData(valueX, valueY1, valueY2, flag);
                    }
                }
            });
        }

        public void UpdateCurveData(string curveID_, DateTime[] x_, double[] y1_, double[] y2_, Int32 flag_)
        {
            foreach (CurveDiagramItem curve in this)
            {
                if (curve.Id == curveID_)
                {
                        curve.UpdateCurveData(x_, y1_, y2_, flag_);
                }
            }
        }

        public void UpdateCurveData(String curveID, DateTime[] valueX, DateTime[] valueY1, DateTime[] valueY2, Int32 flag)
        {
            ForEach(delegate(CurveDiagramItem curve)
            {
                if (curve.Id == curveID)
                {
                    lock (curve)
                    {
                        curve.UpdateCurveData(valueX, valueY1, valueY2, flag);
                    }
                }
            });
        }

        /// <summary>
        /// Scans the whole list, with no early exit, and reports whether any curve has the ID.
        /// </summary>
        private bool CalcCurveIDExist(String curveID)
        {
            bool id = false;
            ForEach(delegate(CurveDiagramItem cu)
            {
                if (cu.Id == curveID)
                    id = true;
            });
            return id;
        }
    }



}
