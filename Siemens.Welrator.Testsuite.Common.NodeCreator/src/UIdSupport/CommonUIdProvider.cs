namespace Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport
{
	using Siemens.Automation.Basics.Collections.Generic;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport.Internal;

	/// <summary>
	/// Common class for creating UIds and tracking of the maximum UId and non-deleted UIds
	/// </summary>
	internal sealed class CommonUIdProvider : ICommonUIdProvider
	{
		#region private Members
		
		/// <summary>
		/// UIds 1 to 20 are reserved. GetReservedUId maps ReservedUId straight to these numbers,
		/// allocation starts at 21, and releases at or below 20 are ignored.
		/// </summary>
		private const int s_MaxReservedUId = 20; 
		private const int s_FirstUnreservedId = s_MaxReservedUId + 1;
		/// <summary>
		/// Caps only the gaps that InitializeImpl puts on the free list. Gaps beyond 5000 entries
		/// are never reused, while ReleaseOneUIdImpl adds without a cap.
		/// </summary>
		private const int s_MaxStackSize = 5000;
		private readonly object m_Lock = new object();

		private int m_NextUId = s_FirstUnreservedId;
		private readonly PEList<int> m_AvailableUIds = new PEList<int>();
		/// <summary>
		/// Default warning level. ResetImpl restores it, discarding any value set through
		/// ImpendingOverflowLevel.
		/// </summary>
		private int m_OverflowWarnLevel = 200000;

		#endregion

		/// <summary>
		/// Gets the number of reserved UIds.
		/// </summary>
		/// <value>
		/// The number of reserved UIds.
		/// </value>
		internal static int NumberOfReservedUIds
		{ 
			get
			{
				return s_MaxReservedUId;
			}
		}

		#region public Methods

		/// <summary>
		/// Gets the current max Uid.
		/// </summary>
		/// <value>
		/// The current max Uid.
		/// </value>
		public int CurrentMaxUId
		{ 
			get
			{
				// After a reset this is 20, the highest reserved UId.
				return this.m_NextUId - 1;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [impending overflow].
		/// </summary>
		/// <value>
		///   <c>true</c> if [impending overflow]; otherwise, <c>false</c>.
		/// </value>
		public bool ImpendingOverflow { get; private set; }

		/// <summary>
		/// Gets or sets the impending overflow level.
		/// </summary>
		/// <value>
		/// The impending overflow level.
		/// </value>
		public int ImpendingOverflowLevel
		{
			get
			{
				return this.m_OverflowWarnLevel;
			}

			set
			{
				this.m_OverflowWarnLevel = value;
				// The flag is recomputed right away, so a changed level takes effect before the
				// next allocation.
				this.ImpendingOverflow = this.AvailableUIds(0) < this.m_OverflowWarnLevel;
			}
		}

		/// <summary>
		/// Get a new UId
		/// </summary>
		/// <param name="impendingOverflow">if set to <c>true</c> no more
		/// than 200000 UIds are available</param>
		/// <returns>
		/// The new UId
		/// </returns>
		public int GetOneUId(out bool impendingOverflow)
		{
			lock (this.m_Lock)
			{
				return this.GetOneUIdImpl(out impendingOverflow);
			}
		}

		/// <summary>
		/// Gets many UIds at once.
		/// </summary>
		/// <param name="numberOfUIds">The number of UIds.</param>
		/// <param name="impendingOverflow">if set to <c>true</c> [impending overflow].</param>
		/// <returns>
		/// Array of UIds
		/// </returns>
		public int[] GetManyUIds(int numberOfUIds, out bool impendingOverflow)
		{
			lock (this.m_Lock)
			{
				return this.GetManyUIdsImpl(numberOfUIds, out impendingOverflow);
			}
		}

		/// <summary>
		/// Release one UId for later use.
		/// </summary>
		/// <param name="uId">The UId</param>
		public void ReleaseOneUId(int uId)
		{
			// Reserved UIds are skipped before the lock is taken, so they never reach the free
			// list.
			if (uId <= s_MaxReservedUId)
			{
				return;
			}

			lock (this.m_Lock)
			{
				this.ReleaseOneUIdImpl(uId);
			}
		}

		/// <summary>
		/// Release many UIds for later use.
		/// </summary>
		/// <param name="uIds">The list of UIds.</param>
		public void ReleaseManyUIds(int[] uIds)
		{
			if (uIds == null)
			{
				return;
			}

			lock (this.m_Lock)
			{
				foreach (int uId in uIds)
				{
					if (uId <= s_MaxReservedUId)
					{
						continue;
					}

					this.ReleaseOneUIdImpl(uId);
				}
			}
		}

		/// <summary>
		/// Returns the UId for a ReservedUId.
		/// </summary>
		/// <param name="reservedUId">The reserved UId.</param>
		/// <returns>
		/// The UId.
		/// </returns>
		public int GetReservedUId(ReservedUId reservedUId)
		{
			lock (this.m_Lock)
			{
				return GetReservedUIdImpl(reservedUId);
			}
		}

		/// <summary>
		/// Resets the internal state.
		/// </summary>
		public void Reset()
		{
			lock (this.m_Lock)
			{
				this.ResetImpl();
			}
		}

		/// <summary>
		/// Resets the current state and initializes it with a list of given UIds.
		/// Each UId that is not currently in-use is released.
		/// </summary>
		/// <param name="initialUIds">The initial UIds.</param>
		/// <exception cref="System.InvalidOperationException">If a UId is about to be added that already exists!</exception>
		public void ResetAndInitialize(int[] initialUIds)
		{
			lock (this.m_Lock)
			{
				this.ResetImpl();

				if (initialUIds != null)
				{
					this.InitializeImpl(initialUIds);
				}
			}
		}

		/// <summary>
		/// Resets the current state and initializes it with a given highest UId.
		/// The UIds are considered to be not released. Therefore, each newly
		/// created UId will be numbered higher then the current max UId.
		/// </summary>
		/// <param name="initialMaxUId">The initial maximum UId.</param>
		/// <exception cref="System.ArgumentException">If the UId makes a 32-bit overflow of UIds impossible.</exception>
		public void ResetAndInitialize(int initialMaxUId)
		{
			const string Message = "The initial maximum UId number must be lass than int.MaxValue.";

			// Rejected because initialMaxUId + 1 would overflow m_NextUId.
			if (initialMaxUId == int.MaxValue)
			{
				throw new System.ArgumentException(Message, "initialMaxUId");
			}

			lock (this.m_Lock)
			{
				this.ResetImpl();
				this.m_NextUId = initialMaxUId + 1;
			}
		}

		#endregion

		#region private helper

		private int AllocateNextUId()
		{
			int newUId;

			// Released UIds are reused last-in first-out before the counter advances.
			if (this.m_AvailableUIds.Count > 0)
			{
				int lastUIdIdx = this.m_AvailableUIds.Count - 1;
				newUId = this.m_AvailableUIds[lastUIdIdx];
				this.m_AvailableUIds.RemoveAt(lastUIdIdx);
			}
			else
			{
				// Throws instead of wrapping, so the increment below never overflows.
				if (this.m_NextUId >= int.MaxValue)
				{
					throw new System.OverflowException();
				}

				newUId = this.m_NextUId;
				this.m_NextUId++;
			}

			this.ImpendingOverflow = this.AvailableUIds(0) <= this.m_OverflowWarnLevel;

			return newUId;
		}

		private int GetOneUIdImpl(out bool impendingOverflow)
		{
			int newUId = this.AllocateNextUId();
			impendingOverflow = this.ImpendingOverflow;
			return newUId;
		}

		private int[] GetManyUIdsImpl(int numberOfUIds, out bool impendingOverflow)
		{
			// Checked up front, so a batch either allocates fully or throws with nothing taken.
			if (this.AvailableUIds(0) < numberOfUIds)
			{
				throw new System.OverflowException();
			}

			var uIds = new int[numberOfUIds];
			for (var i = 0; i < uIds.Length; i++)
			{
				uIds[i] = this.AllocateNextUId();
			}

			impendingOverflow = this.ImpendingOverflow;

			return uIds;
		}

		private static int GetReservedUIdImpl(ReservedUId reservedUId)
		{
			return (int)reservedUId;
		}

		private void ReleaseOneUIdImpl(int uId)
		{
			// Releasing the highest counter UId lowers the counter instead of growing the free
			// list, e.g. next 30, release 29 gives next 29.
			if ((this.m_NextUId - 1) == uId)
			{
				this.m_NextUId--;
			}
			else
			{
				this.m_AvailableUIds.Add(uId);
			}

			this.ImpendingOverflow = this.AvailableUIds(0) < this.m_OverflowWarnLevel;
		}

		private void ResetImpl()
		{
			this.m_OverflowWarnLevel = 200000;
			this.m_NextUId = s_FirstUnreservedId;
			this.ImpendingOverflow = false;
			this.m_AvailableUIds.Clear();
		}

		private void InitializeImpl(int[] initialUIds)
		{
			// Sorted into a copy so the caller's array keeps its order.
			var sortedUIds = new int[initialUIds.Length];
			System.Array.Copy(initialUIds, sortedUIds, sortedUIds.Length);
			System.Array.Sort(sortedUIds);

			int firstUnreservedFreeId = s_FirstUnreservedId;
			if (sortedUIds.Length != 0)
			{
				foreach (int uId in sortedUIds)
				{
					if (uId > s_MaxReservedUId)
					{
						// In sorted order a duplicate equals the previous UId, which is
						// firstUnreservedFreeId - 1. E.g. [21, 21] throws on the second 21.
						if (uId == firstUnreservedFreeId - 1)
						{
							throw new System.InvalidOperationException("This UId (" + uId + ") already exists!");
						}
						else
						{
							// Gaps below each used UId become free, e.g. [21, 25] frees 22, 23 and
							// 24 and sets the next UId to 26.
							while ((this.m_AvailableUIds.Count < s_MaxStackSize) && (uId > firstUnreservedFreeId))
							{
								this.m_AvailableUIds.Add(firstUnreservedFreeId);
								firstUnreservedFreeId++;
							}

							firstUnreservedFreeId = uId + 1;
						}
					}
				}
			}

			this.m_NextUId = firstUnreservedFreeId;
			this.ImpendingOverflow = this.AvailableUIds(0) < this.m_OverflowWarnLevel;
		}

		/// <summary>
		/// Unallocated counter range plus free list minus demand, computed in long so the sum
		/// cannot overflow int. With next 21 and an empty list, 2147483627 remain.
		/// </summary>
		private long AvailableUIds(int numberOfDemandedIds)
		{
			if (this.m_NextUId < int.MaxValue)
			{
				long unallocatedIds = int.MaxValue - this.m_NextUId + 1;
				return unallocatedIds - numberOfDemandedIds + this.m_AvailableUIds.Count;
			}

			return this.m_AvailableUIds.Count - numberOfDemandedIds;
		}
		
		#endregion
	}
}
