/*
 * Draws nothing of its own: this layout input only reports itself as an object picker control, and
 * its painting is left wholly to the base input drawing.
 */
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutObjectPickerBox: LayoutInput
	{
		public LayoutObjectPickerBox(WEElementFactory.WEElementInternalData data): base(data)
		{
		}
		public override ControlType GetControlType() { return ControlType.ObjectPicker; }

		protected override void OnPaint (IGraphics graphics, Rectangle bounds,
			WEElement.DisplayModes disModes, bool first)
		{
			base.OnPaint (graphics, bounds, disModes, first);
		}
	}
}
