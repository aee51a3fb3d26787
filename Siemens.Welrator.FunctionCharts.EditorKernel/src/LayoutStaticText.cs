/*
 * A text layout element that adds nothing beyond its base text behaviour.
 */
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class LayoutStaticText : LayoutText
	{
		public LayoutStaticText(WEElementFactory.WEElementInternalData data) : base(data)
		{
		}
	}
}
