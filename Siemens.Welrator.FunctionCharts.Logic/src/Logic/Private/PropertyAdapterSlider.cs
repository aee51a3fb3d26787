/*
 * Wraps a source adapter, dividing its integer value by a fixed factor for display and multiplying
 * again when a value is written, so a slider works in coarser units than the stored value.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Specialized property adapter to adjust value ranges, dependent on metric. E.g. CM to mm
	/// </summary>
	internal sealed class PropertyAdapterSlider : PropertyAdapterBridge
	{
		public const string LinewidthSliderId = Globals.PROP_LINEWIDTH + "Slider";
		public const string GammaSliderId = Globals.PROP_WALLPAPERGAMMA + "Slider";

		readonly int m_ScaleFactor;

		public PropertyAdapterSlider(string name, IPropertyAdapter source, int scaleFactor) : base(name, source)
		{
			m_ScaleFactor = scaleFactor;
		}
	
		public override object PropertyValue
		{
			get
			{
				object val = base.PropertyValue;
				// Integer division truncates: with factor 10, a stored 25 reads as 2, and writing
				// 3 stores 30; writing the value already shown is skipped.
				if (val is int)
					val = (int)val / m_ScaleFactor;
		
				return val;
			}
			set
			{
				if (!object.Equals(value, PropertyValue))
					base.PropertyValue = (int)value * m_ScaleFactor;
			}
		}
	
		public override void SetValueWithoutCommand(object value)
		{
			base.SetValueWithoutCommand((int)value * m_ScaleFactor);
		}
	}
}
