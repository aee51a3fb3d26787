/*
 * Draws a dotted grid over a curve area. Each Print call asks the axis container for fresh
 * horizontal and vertical line coordinates, keeps them, and draws lines spanning the area's
 * current width or height, shifted by per-direction offsets. One pen, built in the constructor,
 * serves all lines; Dispose releases it, so Dispose must come after the last Print.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Diagram grid
    /// </summary>
    internal class Grid: IDisposable
    {
        /// <summary>
        /// Pen built once from m_color, so changing m_color afterwards would not recolour the
        /// lines.
        /// </summary>
        private Pen m_pen;
        #region vars
        private bool m_IsVisible = true; //Grid visibe
        private bool m_isVerticalGrid = true; //Vertical lines
        private bool m_isHorizontalGrid = true; //Horizontal lines
        private Color m_color = Color.Gray; //Color of lines
        /// <summary>
        /// Offset added to each vertical line's x coordinate; zero by default.
        /// </summary>
        private float m_verticalBuffer; // Delay vertical grid lines
        /// <summary>
        /// Overwritten on every Print, so it holds only the last drawn coordinates.
        /// </summary>
        private List<float> m_horizontalCoordinates = new List<float>(); //coordinates of horizontal grid lines
        private List<float> m_verticalCoordinates = new List<float>(); //coordinates of vertical grid lines
        private float m_horizontalBuffer = -0.0f; //Delay horizontal grid
        #endregion
        #region Delegates
        ContainerAxisControls m_contAxis;
        private UserControl m_curveArea;
        #endregion
        #region Constructor
        internal Grid(ContainerAxisControls contAxis, UserControl curveArea)
        {
            m_contAxis = contAxis;
            m_curveArea = curveArea;
            m_pen = new Pen(m_color, 0.5f);
            m_pen.DashStyle = DashStyle.Dot;
        }
        #endregion
        #region Functions
        public void Dispose()
        {
            // The null check turns a second Dispose into a no-op.
            if (m_pen != null)
            {
                m_pen.Dispose();
                m_pen = null;
            }
        }
        /// <summary>
        /// Draw the diagram grid
        /// </summary>
        /// <param name="g">Graphics</param>
        public void Print(Graphics g)
        {
            if (m_IsVisible)
            {
                if (m_isHorizontalGrid)
                {
                    // Recomputed on each draw so the lines follow the current axis scaling; an
                    // empty list draws nothing.
                    m_horizontalCoordinates = m_contAxis.CalculateHorizontalGridValues();
                    // Example: value 40 with offset 0 draws from (0, 40) to (Width, 40).
                    m_horizontalCoordinates.ForEach(value => g.DrawLine(m_pen, new PointF(0.0f, (value + m_horizontalBuffer)), new PointF(m_curveArea.Width, (value + m_horizontalBuffer))));
                }
                if (m_isVerticalGrid)
                {
                    m_verticalCoordinates = m_contAxis.CalculateVerticalGridValues();
                    m_verticalCoordinates.ForEach(value => g.DrawLine(m_pen, new PointF(value + m_verticalBuffer, 0), new PointF((value + m_verticalBuffer), m_curveArea.Height)));
                }
            }
        }
        #endregion
    }
}
