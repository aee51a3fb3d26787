namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IELLoop.
	/// </summary>
	public interface IELLoop : IELElement
	{
		IELSequence Sequence
		{
			get;
		}
		IELTransition Transition
		{
			get;
		}
		/// <summary>
		/// Asks whether the given step may serve as this loop's target.
		/// </summary>
		bool CanLoopToStep(IELStep step);
	}
}
