using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IELSequence.
	/// </summary>
	public interface IELSequence : IEL
	{
		/// <summary>
		/// First is the starting element, and the rest is reached through Next.
		/// </summary>
		event EventHandler<CollectionChangedEventArgs> CollectionChangedEvent;
		IELElement First
		{
			get;
		}
	}
}
