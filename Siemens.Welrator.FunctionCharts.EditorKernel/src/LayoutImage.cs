using System;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutImage : LayoutObject
	{
		protected IImageObject m_Image;



		public LayoutImage (WEElementFactory.WEElementInternalData data) : base (data)
		{
		}



		/// <summary>
		/// The finally block makes base Dispose run even if disposing the image throws.
		/// </summary>
		public override void Dispose ()
		{
			try
			{
				if (m_Image != null)
					m_Image.Dispose ();
			}
			finally
			{
				base.Dispose ();
			}
		}

		protected override void UpdateData ()
		{
			base.UpdateData ();

			m_Image = m_Container.GetImage (m_Data.Attribute);

			if (m_Image != null)
			{
				// Without an explicit size, the image's pixel size divided by the raster step
				// gives raster units; a 64-pixel-wide image with RasterX 8 gives width 8. Any
				// dimension the layout does set keeps precedence.
				if (RasterRectangle.Width < 0 || RasterRectangle.Height < 0)
				{
					//rect has no explicit size
					//use size of image, taking into account the resolution of the image
					Size size = new Size ((int)((float) m_Image.Size.Width  / (float) CfcGlobals.RasterX),
										  (int)((float) m_Image.Size.Height / (float) CfcGlobals.RasterY));

					//if the layout does specify a size for the element in the image, take this size for the rect
					if (RasterRectangle.Width >= 0)
						size.Width = RasterRectangle.Width;

					if (RasterRectangle.Height >= 0)
						size.Height = RasterRectangle.Height;

					RasterRectangle = new Rectangle (RasterRectangle.Location, size);
				}
			}
		}
	
		protected override void OnPaint (IGraphics graphics,
			Rectangle bounds, WEElement.DisplayModes disModes, bool first)
		{
			Rectangle rect = Raster.RasterToScreen (RasterRectangle);
			rect.Offset (bounds.Location);

			if (m_Image != null)
				DrawImage (graphics, m_Image, rect, 1.0F);
		}

		/// <summary>
		/// Images never take mouse hits.
		/// </summary>
		public override bool HitTest (Point position)
		{
			return false;
		}
	}
} //namespace Siemens.Welrator.FunctionCharts.EditorKernel
