/*
 * Step kinds returned by IELStep.StepType: normal, start, end or None.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	public enum StepType
	{
		None,
		NormalStep,
		StartStep,
		EndStep
	}
}
