using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
	/// <summary>
	/// Phase specific parameters for an IResource in check or compile mode.
	/// </summary>
	public sealed class ResourceParams : ObjectParams
	{
		/// <summary>
		/// DiscreteCheck starts false and TargetSystem starts null until the caller sets them.
		/// </summary>
		public ResourceParams()
		{
		}

		/// <summary>
		/// If true, all values for this resource will be discrete calculated.
		/// </summary>
		public bool DiscreteCheck { get; set; }

		/// <summary>
		/// Returns the targetsystem of the compile or check.
		/// </summary>
		internal TargetProxy TargetSystem { get; set; }
	}
}
