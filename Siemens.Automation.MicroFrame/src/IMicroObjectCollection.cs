using System;
using System.Collections.Generic;

namespace Siemens.Automation.MicroFrame
{
	/// <summary>
	/// Allows to modify collections of micro objects.
	/// This interface extends the .NET IList&lt;T&gt; interface
	/// which allow modification of collections.
	/// </summary>
	public interface IMicroObjectCollection : IList<IMicroObject>, IDisposable
	{
		#region ** Properties
		/// <summary>
		/// The context of the collection
		/// </summary>
		IMicroContext Context	
		{
			get;
		}
		#endregion
		#region ** Events
		/// <summary>
		/// This event happens after changes to the collection have been made.
		/// </summary>
		event EventHandler<MicroCollectionChangedEventArgs>		CollectionChangedEvent;
		#endregion
	}
}
