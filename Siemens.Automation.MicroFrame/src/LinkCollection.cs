/*
 * Exposes the links of one source object for one relation as a list of objects. It is a view over
 * a shared master that holds the link data, a version counter and snapshots. Reads resolve each
 * stored link to an object through the master's live host. Writes first check that the source
 * object is not deleted, then hand off to the static link helper, which writes the link data. The
 * first listener of the immediate change event makes the master keep a baseline snapshot, while
 * the first listener of the committed-change event starts a read-notification subscription on the
 * source object; after Dispose every member that runs the state check throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using ObjectFrame = Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
	[DebuggerTypeProxy(typeof(MicroCollectionDebugView))]
	internal sealed class LinkCollection : IMicroObjectCollection, IList<IMicroObject>, IDisposable, IMicroObjectCollectionNotification, IMicroCollectionEventSender
	{
		public LinkCollection(LinkCollectionMaster master)
		{
			this.m_Master = master;
		}

		/// <summary>
		/// Guarded by the master reference, so a second call does nothing. The subscription is
		/// dropped before the master is cleared because RemoveSubscription reads the master's live
		/// host. The listener release is reported after this view has left the master's list, so
		/// the master's scan of remaining views no longer counts this one.
		/// </summary>
		public void Dispose()
		{
			if (this.m_Master != null)
			{
				this.RemoveSubscription();
				this.m_Master.LiveHost.RemoveLinkCollection(this.m_Master, this);
				if (this.m_CollectionChanged != null)
					this.m_Master.OnChangeListenerRemoved();
				this.m_Master = null;
			}
		}

		public override string ToString()
		{
			if (this.m_Master == null)
				return "LinkCollection";

			return string.Format("LinkCollection(Count={0}, Relation={1})", this.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), this.m_Master.Relation.Name);
		}

		public bool HasChangeListeners
		{
			get { return (this.m_CollectionChanged != null); }
		}

		public IMicroContext Context
		{
			get { return this.m_Master.SourceObject.Context; }
		}

        /// <summary>
        /// Only the change from no handlers to at least one is reported to the master, so the
        /// master hears one add per view however many handlers subscribe; remove reports the
        /// opposite change and skips it once the view is disposed.
        /// </summary>
        public event EventHandler<MicroCollectionChangedEventArgs> CollectionChangedEvent
		{
			add
			{
				this.CheckState();

				var previous = this.m_CollectionChanged;
				this.m_CollectionChanged += value;

				if (previous == null && this.m_CollectionChanged != null)
					this.m_Master.OnChangeListenerAdded();
			}
			remove
			{
				var previous = this.m_CollectionChanged;
				this.m_CollectionChanged -= value;

				if (previous != null && this.m_CollectionChanged == null && this.m_Master != null)
					this.m_Master.OnChangeListenerRemoved();
			}
		}

		/// <summary>
		/// This event owns its own notification subscription: the first handler creates and
		/// activates it, and removing the last handler deactivates it while the view is still
		/// attached.
		/// </summary>
		public event EventHandler<MicroCollectionChangedEventArgs> CollectionChangesCommittedEvent
		{
			add
			{
				this.CheckState();

				var previous = this.m_CollectionChangesCommitted;
				this.m_CollectionChangesCommitted += value;

				if (previous == null && this.m_CollectionChangesCommitted != null)
					this.AddSubscription();
			}
			remove
			{
				var previous = this.m_CollectionChangesCommitted;
				this.m_CollectionChangesCommitted -= value;

				if (previous != null && this.m_CollectionChangesCommitted == null && this.m_Master != null)
					this.RemoveSubscription();
			}
		}

		/// <summary>
		/// Raises the immediate change event for arguments produced elsewhere; they are dropped
		/// silently after disposal or when nobody listens.
		/// </summary>
		public void InvokeCollectionChangedEvent(MicroCollectionChangedEventArgs e)
		{
			if (this.m_Master != null && this.m_CollectionChanged != null)
				this.m_CollectionChanged(this, e);
		}

		public int IndexOf(IMicroObject item)
		{
			this.CheckState();
			// The `as` cast turns null or a different implementation into a null target, for which
			// IndexOfLink returns -1 instead of throwing.
			return LinkHelper.IndexOfLink(this.m_Master.LiveHost, this.m_Master.Links, item as MicroObject);
		}

		public void Insert(int index, IMicroObject item)
		{
			this.CheckState();

			var target = Tools.ToImpl<MicroObject>(item);
			this.m_Master.SourceObject.CheckDeleted();
			// InsertLink returns early if the target is already linked, so inserting an element
			// that is already present leaves the list unchanged; a negative index appends.
			LinkHelper.InsertLink(this.m_Master.LiveHost, this.m_Master.SourceObject.LocalId, this.m_Master.Relation, this.m_Master.Links, target, index);
		}

		public void RemoveAt(int index)
		{
			this.CheckState();

			this.m_Master.SourceObject.CheckDeleted();
			LinkHelper.RemoveLink(this.m_Master.LiveHost, this.m_Master.SourceObject.LocalId, this.m_Master.Relation, this.m_Master.Links, index);
		}

		public IMicroObject this[int index]
		{
			get
			{
				this.CheckState();

				var link = this.m_Master.Links.GetAt(index);
				// The stored link holds a host handle and local id, not the object itself, so
				// every read resolves it again.
				return this.m_Master.LiveHost.ResolveLink(link);
			}
			set
			{
				this.CheckState();

				var target = Tools.ToImpl<MicroObject>(value);
				this.m_Master.SourceObject.CheckDeleted();
				// SetLink throws if the target is already linked at a different index; assigning
				// the same object at its own index removes and re-adds it.
				LinkHelper.SetLink(this.m_Master.LiveHost, this.m_Master.SourceObject.LocalId, this.m_Master.Relation, this.m_Master.Links, target, index);
			}
		}

		public void Add(IMicroObject item)
		{
			// The current count is the append position accepted by GetInsertIndex; an item that is
			// already linked stays where it is.
			this.Insert(this.m_Master.Links.Count, item);
		}

		public void Clear()
		{
			this.CheckState();

			this.m_Master.SourceObject.CheckDeleted();
			LinkHelper.RemoveLinks(this.m_Master.LiveHost, this.m_Master.SourceObject.LocalId, this.m_Master.Relation, this.m_Master.Links);
		}

		public bool Contains(IMicroObject item)
		{
			// CheckState called by IndexOf
			return (this.IndexOf(item) >= 0);
		}

		public void CopyTo(IMicroObject[] array, int arrayIndex)
		{
			this.CheckState();
			Tools.CheckNonNull(array, "array");
			// Example: with 3 links and an array of length 5, arrayIndex 2 passes because 2 + 3 =
			// 5, while arrayIndex 3 throws.
			if (arrayIndex < 0 || arrayIndex + this.m_Master.Links.Count > array.Length)
				throw new ArgumentOutOfRangeException("arrayIndex");

			for (var i = 0; i < this.m_Master.Links.Count; ++i)
			{
				var link = this.m_Master.Links.GetAt(i);
				array[arrayIndex + i] = this.m_Master.LiveHost.ResolveLink(link);
			}
		}

		public int Count
		{
			get
			{
				this.CheckState();
				return this.m_Master.Links.Count;
			}
		}

		public bool IsReadOnly
		{
			get { return this.m_Master.SourceObject.IsReadOnly; }
		}

		public bool Remove(IMicroObject item)
		{
			this.CheckState();

			var target = Tools.ToImpl<MicroObject>(item);
			this.m_Master.SourceObject.CheckDeleted();
			return LinkHelper.RemoveLink(this.m_Master.LiveHost, this.m_Master.SourceObject.LocalId, this.m_Master.Relation, this.m_Master.Links, target);
		}

		/// <summary>
		/// Being an iterator, the state check and version capture run on the first MoveNext, not at
		/// this call. The version is compared after each yield, so a change made while the consumer
		/// holds an element is detected on the next MoveNext, including after the last element.
		/// Disposal during enumeration also ends in InvalidOperationException because the master is
		/// null.
		/// </summary>
		public IEnumerator<IMicroObject> GetEnumerator()
		{
			this.CheckState();

			var oldVersion = this.m_Master.Version;

			for (var i = 0; i < this.m_Master.Links.Count; ++i)
			{
				var link = this.m_Master.Links.GetAt(i);
				yield return this.m_Master.LiveHost.ResolveLink(link);

				if (this.m_Master == null || this.m_Master.Version != oldVersion)
					throw new InvalidOperationException("The collection has been modified during enumeration");
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		[SuppressMessage("Microsoft.Design", "CA1041")]
		private void CheckState()
		{
			if (this.m_Master == null)
				throw new ObjectDisposedException("IMicroObjectCollection");
		}

		private void OnNotification(MicroNotificationType notificationType, IMicroDataChanges dataChanges)
		{
			// The diff runs against the snapshot taken at subscription or at the previous
			// notification. The baseline advances even when no args result, so the next diff
			// starts from the current state.
			if (this.m_Master != null && this.HaveLinksChanged(dataChanges))
			{
				var newSnapshot = this.m_Master.GetSnapshot();
				var e = this.m_Master.GenerateEventArgs(this.m_OldCommitSnapshot, newSnapshot);

				this.m_OldCommitSnapshot = newSnapshot;

				if (e != null && this.m_CollectionChangesCommitted != null)
					this.m_CollectionChangesCommitted(this, e);
			}
		}

		private bool HaveLinksChanged(IMicroDataChanges dataChanges)
		{
			// Only link changes on this view's own source object and relation count; changes to
			// other relations of the same object are ignored.
			var changes = dataChanges.GetObjectChanges(this.m_Master.SourceObject);
			if (changes != null)
			{
				foreach (var linkChange in changes.GetChangedLinks())
				{
					if (linkChange.Relation == this.m_Master.Relation)
						return true;
				}
			}

			return false;
		}

		private void AddSubscription()
		{
			// Watches link changes of only this source object; the baseline snapshot is taken
			// right after activation.
			this.m_Subscription = new InstanceSubscription(MicroNotificationType.Read, MicroChangeTypes.LinkChanged, this.OnNotification, new GlobalRef[] { this.m_Master.SourceObject.GlobalRef });
			this.m_Subscription.Activate(this.m_Master.LiveHost.LivePool);

			this.m_OldCommitSnapshot = this.m_Master.GetSnapshot();
		}

		private void RemoveSubscription()
		{
			// Does nothing when no subscription exists, so Dispose can call it unconditionally.
			if (this.m_Subscription != null)
			{
				this.m_Subscription.Deactivate(this.m_Master.LiveHost.LivePool);
				this.m_Subscription = null;
				this.m_OldCommitSnapshot = null;
			}
		}

		/// <summary>
		/// Becomes null in Dispose, which is the disposed marker tested by CheckState.
		/// </summary>
		private LinkCollectionMaster m_Master;

		private EventHandler<MicroCollectionChangedEventArgs> m_CollectionChanged;
		private EventHandler<MicroCollectionChangedEventArgs> m_CollectionChangesCommitted;

		private Subscription m_Subscription;
		/// <summary>
		/// Baseline for committed-change diffs; set only while a subscription is active.
		/// </summary>
		private List<GlobalRef> m_OldCommitSnapshot;
	}
}
