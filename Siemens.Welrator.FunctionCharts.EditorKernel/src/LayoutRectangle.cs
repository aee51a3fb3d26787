using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutRectangle : LayoutRectangleGraphic
	{
		public LayoutRectangle(WEElementFactory.WEElementInternalData data) : base(data)
		{
		}

		/// <summary>
		/// Draw a rectangle element because there is no element available for this object
		/// </summary>
		protected override void DrawElement(IGraphics graphics, Rectangle rect, IBrush backBrush, IPen borderPen)
		{
			// The fill goes first so that it does not cover the border.
			graphics.FillRectangle (backBrush, rect);
			graphics.DrawRectangle (borderPen, rect);
		}

		/// <summary>
		/// Check this rectangle if mouse is hit somewhere
		/// </summary>
		/// <param name="position">Last mouse position </param>
		/// <returns>true if mouse hits this rectangle</returns>
		public override bool HitTest(Point position)
		{
			// Rectangle which is ignored is not hit
			if (m_Ignore || m_Hide) return false;
		
			// ContainsPosition is only consulted for rectangles that are neither ignored nor
			// hidden.
			return ContainsPosition(position);
		}
	}
}
