using System.Runtime.CompilerServices;

namespace Siemens.Automation.MicroFrame.Util {
	/// <summary>
	/// Represents an item in a list of changes applied to a collection to reach a particular target state
	/// </summary>
	/// <typeparam name="TItem">Collection item type</typeparam>
	public readonly struct CollectionDifference<TItem> {
		/// <summary>
		/// OldIndex -1 means the item was added and NewIndex -1 means it was removed. A default
		/// instance has both indices at 0 and a default item.
		/// </summary>
		private readonly TItem m_Item;
		private readonly int   m_OldIndex;
		private readonly int   m_NewIndex;

		internal CollectionDifference(TItem item, int oldIndex, int newIndex) {
			m_Item     = item;
			m_OldIndex = oldIndex;
			m_NewIndex = newIndex;
		}

		/// <summary>
		/// This item of the collection has changed
		/// </summary>
		public TItem Item {
			get { return m_Item; }
		}

		/// <summary>
		/// Old location of item. If -1, this item was newly added
		/// </summary>
		public int OldIndex {
			get { return m_OldIndex; }
		}

		/// <summary>
		/// New location of item. If -1, this item was removed
		/// </summary>
		public int NewIndex {
			get { return m_NewIndex; }
		}
	}
}
