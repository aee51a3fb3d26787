/*
 * Validation levels, declared in rising order from Ok through Info and Warning to Error.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	public enum ValidationState
	{
		Ok,
		Info,
		Warning,
		Error
	}
}
