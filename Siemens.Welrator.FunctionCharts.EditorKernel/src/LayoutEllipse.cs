/*
 * Draws an ellipse-shaped layout element by filling and outlining the ellipse inside its
 * rectangle, and hit-tests it with a cheap bounding-rectangle check followed by an exact test
 * against the ellipse.
 */
using System;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutEllipse : LayoutRectangleGraphic
	{
		public LayoutEllipse (WEElementFactory.WEElementInternalData data) : base (data)
		{
		}



		protected override void DrawElement (IGraphics graphics, Rectangle rect, IBrush backBrush, IPen borderPen)
		{
			// The fill goes first so that the outline stays visible on top of it.
			graphics.FillEllipse (backBrush, rect);
			graphics.DrawEllipse (borderPen, rect);
		}

		public override bool HitTest (Point position)
		{
			if (m_Ignore)
				return false;

			// The bounding check runs first, so IsInEllipse only sees points that lie inside the
			// screen rectangle.
			return ContainsPosition (position)
				&& IsInEllipse (Raster.RasterToScreen (RasterRectangle), position);
		}

		/// <summary>
		/// Uses the two-foci rule. A point is inside when the sum of its distances to both foci is
		/// below the major axis 2a, with c = sqrt(a² - b²). For a 100x60 rect at (0,0), a=50, b=30,
		/// c=40 and the foci are (10,30) and (90,30). The centre (50,30) gives 40+40 = 80 &lt; 100,
		/// so it is inside. The corner (0,0) gives about 31.6+94.9 = 126.5, so it is outside.
		/// </summary>
		private bool IsInEllipse (Rectangle rect, Point test)
		{
			// Parameters
			double a, b, c, x1, y1, x2, y2, x;

			if (rect.Width >= rect.Height)
			{
				a = rect.Width / 2;
				b = rect.Height / 2;
				c = Math.Sqrt (a * a - b * b);
				x1 = rect.Location.X + a - c;
				y1 = rect.Location.Y + b;
				x2 = x1 + 2 * c;
				y2 = y1;
				x = Math.Sqrt ((test.X - x1) * (test.X - x1) + (test.Y - y1) * (test.Y - y1));
				x += Math.Sqrt ((test.X - x2) * (test.X - x2) + (test.Y - y2) * (test.Y - y2));
			}
			else
			{
				a = rect.Height / 2;
				b = rect.Width / 2;
				c = Math.Sqrt (a * a - b * b);
				x1 = rect.Location.X + b;
				y1 = rect.Location.Y + a - c;
				x2 = x1;
				y2 = y1 + 2 * c;
				x = Math.Sqrt ((test.X - x1) * (test.X - x1) + (test.Y - y1) * (test.Y - y1));
				x += Math.Sqrt ((test.X - x2) * (test.X - x2) + (test.Y - y2) * (test.Y - y2));
			}

			// The comparison is strict, so points exactly on the outline do not count as hits.
			return x < 2 * a;
		}
	}
} //namespace Siemens.Welrator.FunctionCharts.EditorKernel
