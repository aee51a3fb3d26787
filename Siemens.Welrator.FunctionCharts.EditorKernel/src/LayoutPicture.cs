/*
 * Places a picture object, fetched from the parent editor, over the element's area on the chart.
 * Init looks the picture up by the element's attribute. Each paint works out the zoomed screen
 * rectangle and moves or resizes the picture to fit it. The image is drawn directly only while the
 * editor is hidden. Dispose releases the picture before the base disposes.
 */
using System;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutPicture : LayoutObject
	{
		ILayoutPicture m_Picture;

		public LayoutPicture(WEElementFactory.WEElementInternalData data) : base(data) {	}
		
		public override void Dispose()
		{
			try
			{
				if(m_Picture!=null) m_Picture.Dispose();
			}
			finally
			{
				base.Dispose();
			}
		}

		public override bool HitTest(Point position)
		{
			// Pictures never report a mouse hit.
			return false;
		}

		protected override void Init ()
		{
			// The as cast gives null when the object is not an ILayoutPicture, and OnPaint then
			// skips all picture work.
			m_Picture = m_Container.ParentEditor.GetObject(m_Data.Attribute) as ILayoutPicture;
		}
		protected override void	OnPaint	(IGraphics graphics, Rectangle bounds, WEElement.DisplayModes disModes, bool first)
		{
			float zoom		= graphics.GetZoom();
			Rectangle rec	= Raster.RasterToScreen(RasterRectangle);

			rec.Offset(m_Container.Location);
			rec.Offset(bounds.Location);
			rec.Offset(m_Container.ParentEditor.App.GetScrollPosition());
			// All offsets are added before zooming, so the summed position is scaled as a whole:
			// at zoom 1.5, an X of 100 becomes 150.
			rec.Location	= new Point((int)((float)rec.Location.X	* zoom), (int)((float)rec.Location.Y * zoom));
			rec.Size		= new Size((int)((float)rec.Width  * zoom), (int)((float)rec.Height * zoom));

			if(m_Picture!=null)
			{
				// Location and size are assigned only when they differ from the picture's current
				// values.
				if(m_Picture.Location.X!=rec.X || m_Picture.Location.Y!=rec.Y) m_Picture.Location		= rec.Location;
				if(m_Picture.Width!=rec.Width || m_Picture.Height!=rec.Height) m_Picture.Size			= rec.Size;
				if(m_Container.ParentEditor.IsHidden) graphics.DrawImage(m_Picture.Image,rec,0,0,m_Picture.Image.Size.Width,m_Picture.Image.Size.Height,GraphicsUnit.Pixel);
			}
		}
	}
}
