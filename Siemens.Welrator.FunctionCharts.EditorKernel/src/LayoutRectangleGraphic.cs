/*
 * Serves as the base for rectangular graphic elements. It converts the raster rectangle to screen
 * space, shifts it by the paint bounds, and passes it to the subclass's DrawElement with a
 * background brush and border pen, then disposes both. When not selected, hovering triples the
 * line width and switches the background to the hover colour. Leaving hover restores both from the
 * data.
 */
using System;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal abstract class LayoutRectangleGraphic : LayoutGraphic
	{
		/// <summary>
		/// Draw a rectangle element because there is no element available for this object
		/// </summary>
		protected abstract void DrawElement (IGraphics graphics, Rectangle rect, IBrush backBrush, IPen borderPen);
		

		public LayoutRectangleGraphic (WEElementFactory.WEElementInternalData data) : base(data)
		{
		}

		public override void Dispose () {
			base.Dispose();
		}

		protected override void	OnPaint	(IGraphics graphics, Rectangle bounds, WEElement.DisplayModes disModes, bool first)
		{
			try
			{
				Rectangle rect;
				IBrush backBrush		= graphics.GetBrush (m_BackColor);
				IPen borderPen			= graphics.GetPen (m_ForeColor, m_LineWidth);

				rect = Raster.RasterToScreen(RasterRectangle);
				rect.Offset(bounds.Location);
				DrawElement (graphics, rect, backBrush, borderPen);

				backBrush.Dispose();
				borderPen.Dispose();
			}
			catch(OutOfMemoryException eOutOfMemory)
			{
				// Failures are rewrapped as editor exceptions with codes "1" and "2".
				throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "LayoutRectangleGraphic", "Draw", "1", eOutOfMemory);
			}
			catch(ArgumentNullException eArgumentNull)
			{
				throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "LayoutRectangleGraphic", "Draw", "2", eArgumentNull);
			}
		}

		/// <summary>
		/// Draw itself with a bigger line width if element raises as hovering
		/// </summary>
		protected override void OnMouseHover()
		{
			if (!Selected)
			{
				if (m_MouseHover)
				{
					// This multiplies the current width, while leaving hover resets the width from
					// the data rather than dividing.
					m_LineWidth *= 3;
					m_BackColor = CommonGlobals.MouseHoverColor;
				}
				else
				{
					// A data width of zero maps to a 1 pixel line.
					if (m_Data.LineWidth == 0)
					{
						m_LineWidth = 1;
					}
					else
					{
						m_LineWidth = m_Data.LineWidth;
					}

					m_BackColor = GetBackColor ();
				}
				// The container is invalidated so the changed width and colour get redrawn.
				m_Container.Invalidate (false);
			}
			base.OnMouseHover();
		}
	}
}
