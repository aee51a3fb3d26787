using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Directions in which an insert operation may be repeated.
	/// </summary>
	[Flags]
	public enum InsertRepetition
	{
		None = 0,
		Horizontal = 1,
		/// <summary>
		/// Values are powers of two so they combine: Horizontal | Vertical is 3.
		/// </summary>
		Vertical = 2
	}
}
