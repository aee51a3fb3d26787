/*
 * Callback delegate and flags naming resize, route and chart-update reentrance.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	public delegate void ReentranceCallback(object obj);

	public enum ReentranceFlag
	{
		Resize,
		Route,
		UpdateChart
	}
}
