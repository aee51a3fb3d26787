namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IELStep.
	/// </summary>
	public interface IELStep : IELElement
	{
		StepType StepType
		{
			get;
		}
		/// <summary>
		/// IsFirstLoopStep and GetLoop together describe this step's place in a loop.
		/// </summary>
		bool IsFirstLoopStep
		{
			get;
		}
		IELLoop GetLoop();
	}
}
