using System;

namespace Siemens.Automation.MicroFrame
{
	/// <summary>
	/// Allows to notify when modifications have been done on the collection.
	/// </summary>
	public interface IMicroObjectCollectionNotification
	{
		/// <summary>
		/// Uses the same args type as CollectionChangedEvent, so one handler signature can serve
		/// both events.
		/// </summary>
		event EventHandler<MicroCollectionChangedEventArgs>		CollectionChangesCommittedEvent;
	}
}
