/*
 * Draws a line element between two data points. The points are either percentages of the data
 * rectangle or raster coordinates, where a negative end coordinate stretches to the container
 * frame. Lines lying on the right or bottom edge are pulled inside the bounds. When the fore and
 * back colours differ, drawing is clipped to a rectangle between the endpoints. Hover thickens the
 * line and fills its rectangle.
 */
using System;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutLine : LayoutGraphic
	{
		/// <summary>
		/// Background fill drawn under the line; Transparent means no fill. Hover sets it and
		/// leaving hover clears it.
		/// </summary>
		public Color m_FillColor;



		public override bool CanOverwrite
		{
			get { return true; }
		}



		public LayoutLine (WEElementFactory.WEElementInternalData data) : base (data)
		{
			m_FillColor = Color.Transparent;
		}
		
		public override void Dispose()
		{
			base.Dispose();
		}

		protected override void OnPaint (IGraphics graphics,
			Rectangle bounds, WEElement.DisplayModes disModes, bool first)
		{
			IPen pen;
			PointF A, B;

			IBrush backBrush = null;

			//save clip region
			RectangleF clip = graphics.GetClip ();

			try
			{
				if (m_FillColor != Color.Transparent)
				{
					Rectangle fillRect = Raster.RasterToScreen (RasterRectangle);
					fillRect.Offset (bounds.Location);

					backBrush = graphics.GetBrush (m_FillColor);
					graphics.FillRectangle (backBrush, fillRect);
					if (backBrush != null)
						backBrush.Dispose ();
					backBrush = null;
				}

				// With a positive data size, the Line points are percentages of it. For a 40x10
				// rect, Line[1] = (100,50) puts B at the location plus (40,5) raster units.
				if (m_Data.Rect.Width > 0 && m_Data.Rect.Height > 0)
				{
					A = RasterRectangle.Location;
					A.X += m_Data.Line [0].X * m_Data.Rect.Width / 100;
					A.Y += m_Data.Line [0].Y * m_Data.Rect.Height / 100;

					B = RasterRectangle.Location;
					B.X += m_Data.Line [1].X * m_Data.Rect.Width / 100;
					B.Y += m_Data.Line [1].Y * m_Data.Rect.Height / 100;

					A = Raster.RasterToScreen (A);
					B = Raster.RasterToScreen (B);
				}
				else
				{
					A = m_Data.Line [0];
					B = m_Data.Line [1];

					// Without a size, the points are raw raster coordinates, and a negative end
					// coordinate is replaced by the container frame size.
					if (B.X < 0)
						B.X = m_Container.FrameSize.Width;
					if (B.Y < 0)
						B.Y = m_Container.FrameSize.Height;
					A = Raster.RasterToScreen (A);
					B = Raster.RasterToScreen (B);
				}

				// A vertical line at or past the right edge is moved to the last pixel column so
				// it stays visible. For example, bounds width 100 with x=100 becomes 99.
				// Horizontal lines at the bottom edge are handled the same way.
				if (B.X == A.X && B.X >= bounds.Width)
					A.X = B.X = bounds.Width - 1;

				if (B.Y == A.Y && B.Y >= bounds.Height)
					A.Y = B.Y = bounds.Height - 1;

				A.X += bounds.X;
				A.Y += bounds.Y;
				B.X += bounds.X;
				B.Y += bounds.Y;

				// Equal colours need only a plain pen in that colour.
				if (m_ForeColor == m_BackColor)
				{
					pen = graphics.GetPen (m_BackColor, m_LineWidth);
				}
				else
				{
					// The clip rectangle spans the endpoints and is kept at least 1 pixel wide and
					// high. The pen is built from both colours and both endpoints.
					Rectangle rect = new Rectangle ();

					if (A.X < B.X)
					{
						rect.X = (int) A.X;
						rect.Width = (int) (B.X - A.X);
					}
					else if (A.X > B.X)
					{
						rect.X = (int) (B.X + 1);
						rect.Width = (int) (A.X - B.X - 2);
					}
					else
					{
						rect.X = (int) B.X;
						rect.Width = 1;
					}

					if (rect.Width < 1)
						rect.Width = 1;

					if (A.Y < B.Y)
					{
						rect.Y = (int) (A.Y + 1);
						rect.Height = (int) (B.Y - A.Y - 2);
					}
					else if (A.Y > B.Y)
					{
						rect.Y = (int) (B.Y + 1);
						rect.Height = (int) (A.Y - B.Y - 2);
					}
					else
					{
						rect.Y = (int) B.Y;
						rect.Height = 1;
					}

					if (rect.Height < 1)
						rect.Height = 1;

					graphics.SetClip (rect);

					pen = graphics.GetPen (m_ForeColor, m_BackColor, Point.Ceiling (A), Point.Ceiling (B), m_LineWidth);
				}

				graphics.DrawLine (pen, A, B);

				if (pen != null)
					pen.Dispose ();
			}
			catch (ArgumentNullException e)
			{
				throw new EsGeneralException (false, EditorErrorIds.Editor.Cfc, "LayoutLine", "Draw", "2", e);
			}
			catch (OutOfMemoryException e)
			{
				throw new EsGeneralException (false, EditorErrorIds.Editor.Cfc, "LayoutLine", "Draw", "1", e);
			}

			//restore clip region
			graphics.SetClip (clip);
		}

		protected override void OnMouseHover ()
		{
			// Entering hover while unselected triples the current width and fills the rectangle
			// with the hover colour. MouseHover fires only on a change, so the width is not
			// tripled twice.
			if (!Selected && m_MouseHover)
			{
				m_LineWidth *= 3;
				m_FillColor = CommonGlobals.MouseHoverColor;
				m_Container.Invalidate (false);
			}

			// Leaving hover restores the width from the data. When selected, only a nonzero
			// SelLineWidth is applied; otherwise a data width of 0 means 1. The fill is removed as
			// well.
			if (!m_MouseHover)
			{
				if (Selected)
				{
					if (Selected && m_Data.SelLineWidth != 0)
						m_LineWidth = m_Data.SelLineWidth;
				}
				else if (m_Data.LineWidth == 0)
				{
					m_LineWidth = 1;
				}
				else
				{
					m_LineWidth = m_Data.LineWidth;
				}

				m_FillColor = Color.Transparent;
				m_Container.Invalidate (false);
			}

			base.OnMouseHover ();
		}

		public override bool HitTest (Point position)
		{
			// Ignored or hidden lines are never hit; otherwise only the bounding rectangle is
			// tested.
			if (m_Ignore || m_Hide)
				return false;

			return ContainsPosition (position);
		}
	}
} //namespace Siemens.Welrator.FunctionCharts.EditorKernel
