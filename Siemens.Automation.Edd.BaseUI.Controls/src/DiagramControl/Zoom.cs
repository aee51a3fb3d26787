/*
 * Treats a mouse drag over the curve area as a zoom gesture. The calls come in order:
 * SetZoomStart, any number of SetZoomMove calls, then SetZoomEnd. A drag down and to the right is
 * a zoom in, and a drag up and to the left is a zoom out. The drag counts only once its diagonal
 * is longer than the minimum size. While the drag lasts, Print draws the rectangle with a loupe: a
 * plus sign for zoom in, a minus sign for zoom out. At the end, the rectangle is applied to the
 * axes of the container, and all drag state is reset for the next gesture.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
	/// <summary>
	/// Summary for zoom.
	/// </summary>
	internal class Zoom : IDisposable
	{
		#region Member

		private Pen m_pen = new Pen(Color.Black, 1);
		private Color m_color = Color.Black;
		/// <summary>
		/// Master switch exposed as ZoomAllowed; Print skips drawing and SetZoomEnd skips axis
		/// updates while it is false.
		/// </summary>
		private bool m_isZoom = true;
		private PointF m_startPoint = new PointF(0, 0);
		private PointF m_endPoint = new PointF(0, 0);
		private bool m_isZoomIn = false;
		private bool m_isZoomOut = false;
		private Rectangle m_zoomRectangle;
		private bool m_startZoom = false;
		private bool m_drawZoomRec = false;
		/// <summary>
		/// A drag counts as a zoom only when its diagonal, truncated to int, is strictly greater
		/// than this. A drag from (0,0) to (10,10) gives sqrt(200) = 14, so it is ignored; a drag
		/// to (12,12) gives 16, so it counts.
		/// </summary>
		private int m_rectMinSize = 15;
		/// <summary>
		/// Set by CalcZoom when the drag passes the size check; SetZoomEnd changes the axes only
		/// while it is true.
		/// </summary>
		private bool m_fireEvent = false;
		private bool m_endZoom = true;
		private ContainerAxisControls m_contAxis;
		private UserControl m_curveArea;
		private GraphicsPath m_verticalRecLoupeGP = null;
		private GraphicsPath m_horizontalRecLoupeGP = null;

		#endregion // Member
		
		#region Property

		/// <summary>
		/// Get or sets wether zoom is activated or not.
		/// </summary>
		public bool ZoomAllowed {
			get { return m_isZoom; }
			set { m_isZoom = value; }
		}

		/// <summary>
		/// get if zoomIn has been performed.
		/// </summary>
		public bool IsZoomIn {
			get { return m_isZoomIn; }
		}

		/// <summary>
		/// Get if zoomOut has been performed.
		/// </summary>
		public bool IsZoomOut {
			get { return m_isZoomOut; }
		}

		#endregion // Property

		#region IDisposable

		/// <summary>
		/// Releases the pen and the latest loupe paths and nulls them, so a second call does
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			if (m_pen != null) {
				m_pen.Dispose();
				m_pen = null;
			}
			if (m_verticalRecLoupeGP != null) {
				m_verticalRecLoupeGP.Dispose();
				m_verticalRecLoupeGP = null;
			}
			if (m_horizontalRecLoupeGP != null) {
				m_horizontalRecLoupeGP.Dispose();
				m_horizontalRecLoupeGP = null;
			}
		}

		#endregion // IDisposable

		#region Ctor, create

		/// <summary>
		/// Create zoom.
		/// </summary>
		public Zoom(ContainerAxisControls contAxis, UserControl curveArea)
		{
			m_contAxis = contAxis;
			m_curveArea = curveArea;
		}

		#endregion // Create

		#region Print

		/// <summary>
		/// Draws only while a drag is in progress and has been classified as drawable; it
		/// recomputes the rectangle and loupe from the current points each time. The brush and
		/// frame pen are created for each call and disposed at the end.
		/// </summary>
		public void Print(Graphics g)
		{
			//update zoomed rectangle
			if (!m_isZoom)
				return;
			if (m_endZoom == true)
				return;
			if (m_startZoom == false)
				return;
			if (m_drawZoomRec == false)
				return;
			SolidBrush brZoomRec = new SolidBrush(Color.FromArgb(40, m_curveArea.ForeColor));
			Pen pZoomFrame = new Pen(m_curveArea.ForeColor, 2);

			if (m_isZoomIn == true) {
				//calculate zoom rec before drawing
				CalcZoomIn();
				g.DrawRectangle(pZoomFrame, m_zoomRectangle);
				g.FillRectangle(brZoomRec, m_zoomRectangle);
				//draw loupe
				g.FillPie(
						new SolidBrush(Color.FromArgb(40, Color.LightCyan)),
						m_zoomRectangle, 0, 360);
				g.FillPath(brZoomRec, m_horizontalRecLoupeGP);
				// The vertical bar is drawn only for zoom in, so the two bars form a plus; zoom
				// out draws only the horizontal bar, a minus.
				g.FillPath(brZoomRec, m_verticalRecLoupeGP);
			}
			else if (m_isZoomOut == true) {
				//calculate zoom rec before drawing
				CalcZoomOut();
				g.DrawRectangle(pZoomFrame, m_zoomRectangle);
				g.FillRectangle(brZoomRec, m_zoomRectangle);
				//draw minus on loupe
				g.FillPie(
					  new SolidBrush(Color.FromArgb(40, Color.LightCyan)),
					  m_zoomRectangle, 0, 360);
				g.FillPath(brZoomRec, m_horizontalRecLoupeGP);
			}

			pZoomFrame.Dispose();
			brZoomRec.Dispose();
		}

		#endregion // Print
		#region Public

		/// <summary>
		/// Marks a drag as started and not ended, which is the state SetZoomMove and Print require.
		/// </summary>
		public void SetZoomStart(PointF startPoint)
		{
			m_startPoint = startPoint;
			m_startZoom = true;
			m_endZoom = false;
		}

		/// <summary>
		/// Ignored unless a drag is in progress, so mouse moves before SetZoomStart or after
		/// SetZoomEnd have no effect.
		/// </summary>
		public void SetZoomMove(PointF movePoint)
		{
			if (m_startZoom == true && m_endZoom == false) {
				m_endPoint = movePoint;
				CalcZoom();
			}
		}

		/// <summary>
		/// Classifies the drag once more with the final point, so a release point differing from
		/// the last move is still taken into account. The axes are then updated, and the state is
		/// cleared afterwards because the axis calculations read m_zoomRectangle.
		/// </summary>
		public void SetZoomEnd(PointF endPoint)
		{
			m_endPoint = endPoint;
			//Calculate last Endpoint of Zoomrectangle
			CalcZoom();

			m_endZoom = true;
			m_startZoom = false;
			m_drawZoomRec = false;

			//set axis max and min values
			if (m_isZoom == true && m_fireEvent == true) {
				// The rectangle is the one computed by the last Print, since only CalcZoomIn and
				// CalcZoomOut fill it.
				if (m_isZoomIn == true)
					CalcAxisZoomIn();
				if (m_isZoomOut == true)
					CalcAxisZoomOut();
			}

			//reset zoom state machine
			m_zoomRectangle = new Rectangle(0, 0, 0, 0);
			m_startPoint = new PointF(0, 0);
			m_endPoint = new PointF(0, 0);
			m_isZoomIn = false;
			m_isZoomOut = false;

			m_startZoom = false;
			m_endZoom = true;
		}

		#endregion // Public

		#region Protected Methods

		/// <summary>
		/// Chooses zoom in or zoom out from the relative position of the two points. If the drag
		/// goes down-left or up-right, or either axis has zero extent, neither branch runs. In that
		/// case nothing is drawn, and the previous in/out flags and m_fireEvent keep their values.
		/// </summary>
		private void CalcZoom()
		{
			// Returns early only when zoom is disallowed and no drag is in progress at the same
			// time.
			if (m_isZoom == false && m_endZoom == true)
				return;

			m_drawZoomRec = false;

			//first point left and up of the second point -> zoom in
			if (m_startPoint.X < m_endPoint.X &&
				m_startPoint.Y < m_endPoint.Y) {
				int lineLen = (int)Math.Sqrt(
					Math.Pow(m_endPoint.X - m_startPoint.X, 2.0) +
					Math.Pow(m_endPoint.Y - m_startPoint.Y, 2.0));
				if (lineLen > m_rectMinSize) {
					m_isZoomIn = true;
					m_isZoomOut = false;
					m_drawZoomRec = true;
					m_fireEvent = true;
				}
				else {
					m_fireEvent = false;
				}
			}
				//first point right and down of the second point -> zoom out
			else if (m_startPoint.X > m_endPoint.X &&
					 m_startPoint.Y > m_endPoint.Y) {
					int lineLen = (int)Math.Sqrt(
						Math.Pow(m_startPoint.X - m_endPoint.X, 2.0) +
						Math.Pow(m_startPoint.Y - m_endPoint.Y, 2.0));
					if (lineLen > m_rectMinSize) {
						m_isZoomIn = false;
						m_isZoomOut = true;
						m_drawZoomRec = true;
						m_fireEvent = true;
				}
				else {
					m_fireEvent = false;
				}
			}
		}

		private void CalcZoomIn()
		{
			if (m_isZoom == false)
				return;
			if (m_isZoomIn == false)
				return;
			if (m_drawZoomRec == false)
				return;
			if (m_endZoom == true)
				return;
			if (m_startZoom == false)
				return;

			// Start is the upper-left corner here; coordinates are truncated to int.
			m_zoomRectangle.Location = new Point((int)m_startPoint.X, (int)m_startPoint.Y);
			m_zoomRectangle.Width = (int)(m_endPoint.X - m_startPoint.X);
			m_zoomRectangle.Height = (int)(m_endPoint.Y - m_startPoint.Y);
			CalcCross();
		}

		private void CalcZoomOut()
		{
			if (m_isZoom == false)
				return;
			if (m_isZoomOut == false)
				return;
			if (m_drawZoomRec == false)
				return;
			if (m_endZoom == true)
				return;
			if (m_startZoom == false)
				return;

			// For zoom out the end point is the upper-left corner, so width and height are start
			// minus end and stay positive.
			m_zoomRectangle.Location = new Point((int)m_endPoint.X, (int)m_endPoint.Y);
			m_zoomRectangle.Width = (int)(m_startPoint.X - m_endPoint.X);
			m_zoomRectangle.Height = (int)(m_startPoint.Y - m_endPoint.Y);
			CalcCross();
		}

		/// <summary>
		/// Builds the two loupe bars centred in the zoom rectangle. Sizes use integer division
		/// before the conversion to float. For a rectangle of 80x60 at (10,20), the centre is
		/// (50,50). The horizontal bar is 60x10 at (20,45), and the vertical bar is 13x45 at
		/// (43.5,27.5).
		/// </summary>
		private void CalcCross()
		{
			m_verticalRecLoupeGP = new GraphicsPath();
			m_horizontalRecLoupeGP = new GraphicsPath();

			float crossingPoint_x = m_zoomRectangle.Location.X + (m_zoomRectangle.Width / 2);
			float crossingPoint_y = m_zoomRectangle.Location.Y + (m_zoomRectangle.Height / 2);

			//horizontal paths
			float witdh_h = m_zoomRectangle.Width * 3 / 4;
			float height_h = m_zoomRectangle.Height / 6;

			float x_h = crossingPoint_x - witdh_h / 2;
			float y_h = crossingPoint_y - height_h / 2;

			//vertical paths
			float witdh_v = m_zoomRectangle.Width / 6;
			float height_v = m_zoomRectangle.Height * 3 / 4;

			float x_v = crossingPoint_x - witdh_v / 2;
			float y_v = crossingPoint_y - height_v / 2;

			m_horizontalRecLoupeGP.AddRectangle(new RectangleF(x_h, y_h, witdh_h, height_h));
			m_verticalRecLoupeGP.AddRectangle(new RectangleF(x_v, y_v, witdh_v, height_v));
		}

		private void CalcAxisZoomIn()
		{
			//send min max values to axis
			int l_xMin = m_zoomRectangle.Left;
			int l_xMax = m_zoomRectangle.Right;
			// Screen y grows downward, so the bottom edge is passed as the minimum and the top
			// edge as the maximum.
			int l_yMin = m_zoomRectangle.Bottom;
			int l_yMax = m_zoomRectangle.Top;
			m_contAxis.SetMinMaxHorizontalAxis(l_xMin, l_xMax);
			m_contAxis.SetMinMaxVerticalAxis(l_yMin, l_yMax);
		}

		private void CalcAxisZoomOut()
		{
			float l_xMin = m_zoomRectangle.Left;
			float l_xMax = m_zoomRectangle.Right;
			float l_yMin = m_zoomRectangle.Bottom;
			float l_yMax = m_zoomRectangle.Top;

			// For each axis, takes the value at the middle of the rectangle, adds the container
			// layout offset for the axis direction, and sets the new range to that value minus and
			// plus AxisRange. For example, a middle value of 200 with AxisRange 50 gives 150 to
			// 250. Types are matched exactly with GetType, so a subclass of DateTimeAxisControl or
			// DigitalAxisControl goes to the general branch.
			m_contAxis.ForEach(axis =>
			{
				//calculate the middle of the window on the timeline
				float xMiddle_window = l_xMin + (l_xMax - l_xMin) / 2;
				float yMiddle_window = l_yMax + (l_yMin - l_yMax) / 2;

				// Top and bottom axes use the horizontal middle; all other positions are treated
				// as vertical and use the vertical middle.
				if (axis.Position == Positioning.Bottom || axis.Position == Positioning.Top) {
					if (axis.GetType() == typeof(DateTimeAxisControl)) {
						TimeSpan axisRangeTimeSpan = ((DateTimeAxisControl)axis).AxisRange;
						DateTime oldMinDate = ((DateTimeAxisControl)axis).GetDateTimeValueAtPosition(xMiddle_window + m_contAxis.XLayoutOffset).Subtract(axisRangeTimeSpan);
						DateTime oldMaxDate = ((DateTimeAxisControl)axis).GetDateTimeValueAtPosition(xMiddle_window + m_contAxis.XLayoutOffset).Add(axisRangeTimeSpan);
						((DateTimeAxisControl)axis).SetMinMaxValue(oldMinDate, oldMaxDate);
						((DateTimeAxisControl)axis).zoom_setLabelAxisRange();
					}
					else if (axis.GetType() == typeof(DigitalAxisControl)) {
						var lAxisRange = (float)((DigitalAxisControl)axis).AxisRange;
						var lMinValue = ((DigitalAxisControl)axis).GetValueAtPosition(xMiddle_window + m_contAxis.XLayoutOffset) - lAxisRange;
						var lMaxValue = ((DigitalAxisControl)axis).GetValueAtPosition(xMiddle_window + m_contAxis.XLayoutOffset) + lAxisRange;
						axis.SetMinMaxValue(lMinValue, lMaxValue);
					}
					else {
						var lAxisRange = (float)axis.AxisRange;
						var lMinValue = axis.GetValueAtPosition(xMiddle_window + m_contAxis.XLayoutOffset) - lAxisRange;
						var lMaxValue = axis.GetValueAtPosition(xMiddle_window + m_contAxis.XLayoutOffset) + lAxisRange;
						axis.SetMinMaxValue(lMinValue, lMaxValue);
					}
				}
				else { //vertical axis
					if (axis.GetType() == typeof(DateTimeAxisControl)) {
						TimeSpan axisRangeTimeSpan = ((DateTimeAxisControl)axis).AxisRange;
						DateTime oldMinDate = ((DateTimeAxisControl)axis).GetDateTimeValueAtPosition(yMiddle_window + m_contAxis.YLayoutOffset).Subtract(axisRangeTimeSpan);
						DateTime oldMaxDate = ((DateTimeAxisControl)axis).GetDateTimeValueAtPosition(yMiddle_window + m_contAxis.YLayoutOffset).Add(axisRangeTimeSpan);
						((DateTimeAxisControl)axis).SetMinMaxValue(oldMinDate, oldMaxDate);
					}
					else if (axis.GetType() == typeof(DigitalAxisControl)) {
						var lAxisRange = (float)((DigitalAxisControl)axis).AxisRange;
						var lMinValue = ((DigitalAxisControl)axis).GetValueAtPosition(yMiddle_window + m_contAxis.YLayoutOffset) - lAxisRange;
						var lMaxValue = ((DigitalAxisControl)axis).GetValueAtPosition(yMiddle_window + m_contAxis.YLayoutOffset) + lAxisRange;
						axis.SetMinMaxValue(lMinValue, lMaxValue);
					}
					else {
						var lAxisRange = (float)axis.AxisRange;
						var lMinValue = axis.GetValueAtPosition(yMiddle_window + m_contAxis.YLayoutOffset) - lAxisRange;
						var lMaxValue = axis.GetValueAtPosition(yMiddle_window + m_contAxis.YLayoutOffset) + lAxisRange;
						axis.SetMinMaxValue(lMinValue, lMaxValue);
					}
				}
			}
			);
		}
		#endregion // Protected Methods
	}
}
