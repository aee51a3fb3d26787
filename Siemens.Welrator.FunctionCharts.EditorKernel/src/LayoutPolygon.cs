/*
 * Draws a filled, outlined polygon element and tests mouse hits against it. Vertices come from the
 * element's line data. When the data rectangle has a positive width and height they are
 * percentages of the raster rectangle; otherwise they are raster offsets from its location. Both
 * ways convert to screen coordinates and round to whole pixels, and painting also shifts the
 * points by the paint bounds.
 */
using System;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutPolygon : LayoutGraphic
	{
		public LayoutPolygon(WEElementFactory.WEElementInternalData data) : base(data)
		{
		}

		/// <summary>
		/// Draw a polygon element because it is the main element of this object
		/// </summary>
		protected override void OnPaint(IGraphics graphics, Rectangle bounds, WEElement.DisplayModes disModes, bool first)
		{
			try
			{
				Point offSet	= bounds.Location;
				IBrush BgColor	= graphics.GetBrush(m_BackColor);
				IPen Foreground = graphics.GetPen(m_ForeColor,m_LineWidth);
				PointF []points	= new PointF[m_Data.Line.Length];

				// preprocess the points of the polygon
				if(m_Data.Rect.Width>0 && m_Data.Rect.Height>0)
				{					
				for(int i=0;i<m_Data.Line.Length;i++)
				{
					points[i]		= this.RasterRectangle.Location;
					// Scaling by percent: a Line X of 25 with a raster width of 80 adds 20 to the
					// location.
					points[i].X		+= m_Data.Line[i].X * RasterRectangle.Width/100 ;
					points[i].Y		+= m_Data.Line[i].Y * RasterRectangle.Height/100;
					points[i]		= Point.Round(Raster.RasterToScreen(points[i]));
					points[i].X		+= offSet.X;
					points[i].Y		+= offSet.Y;
				}
				}
				else
				{
					for(int i=0;i<m_Data.Line.Length;i++)
					{
						// Without a positive data rectangle, line points are taken as raw raster
						// offsets.
						points[i]		=  m_Data.Line[i];
						points[i].X		+= RasterRectangle.X;
						points[i].Y		+= RasterRectangle.Y;
						points[i]		= Point.Round(Raster.RasterToScreen(points[i]));
						points[i].X		+= offSet.X;
						points[i].Y		+= offSet.Y;
					}
				}
				// draw it with backcolor and foreground
				graphics.FillPolygon(BgColor, points);
				graphics.DrawPolygon(Foreground, points);
				BgColor.Dispose();
				Foreground.Dispose();
			}
			catch(OutOfMemoryException eOutOfMemory)
			{
				// Memory and null-argument errors are rethrown as editor exceptions with the
				// distinct codes "1" and "2".
				throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "LayoutPolygon", "Draw", "1", eOutOfMemory);
			}
			catch(ArgumentNullException eArgumentNull)
			{
				throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "LayoutPolygon", "Draw", "2", eArgumentNull);
			}
		}

		/// <summary>
		/// Check this polygon if mouse is hit somewhere
		/// </summary>
		/// <param name="position">Last mouse position </param>
		/// <returns>true if mouse hits this polygon</returns>
		public override bool HitTest(Point position)
		{
			Point []points;

			if (m_Ignore) return false;
			// With fewer than three vertices, the polygon never reports a hit.
			if (m_Data.Line.Length < 3) return false; // cannot be a closed polygon

			PointF p;
			points	= new Point[m_Data.Line.Length];
			for (int i = 0; i < points.Length; i++)
			{					
				p = m_Data.Line[i];
				if (m_Data.Rect.Width > 0 && m_Data.Rect.Height > 0)
				{
					p = this.RasterRectangle.Location;
					p.X += m_Data.Line[i].X * RasterRectangle.Width/100;
					p.Y += m_Data.Line[i].Y * RasterRectangle.Height/100;
				}
				else
				{
					// The hit points get no bounds offset, unlike the painted points, so the
					// position is compared in unshifted screen coordinates.
					p.X += RasterRectangle.X;
					p.Y += RasterRectangle.Y;
				}
				p = Raster.RasterToScreen(p);
				points[i] = Point.Round(p);
			}
			return HelperFunctions.PointInPolygon(position, points);
		}
	}
}
