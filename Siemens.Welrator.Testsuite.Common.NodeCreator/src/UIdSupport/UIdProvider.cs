namespace Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport
{
	using System;

	using Siemens.Automation.Basics.Collections.Generic;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.UIdSupport.Internal;

	/// <summary>
	/// Coordinates UIds with a (shared) UId producer.
	/// Only the lower 20 UIds are defined. The first 21
	/// UIds must remain reserved.
	/// </summary>
	internal partial class UIdProvider : ITextEditorUIdProvider
	{
		/// <summary>
		/// Filled on first access through CommonUIdProvider when the parameterless constructor was
		/// used.
		/// </summary>
		private ICommonUIdProvider m_CommonUIdProvider;

		#region construction

		/// <summary>
		/// Initializes a new instance of the <see cref="UIdProvider"/> class.
		/// </summary>
		internal UIdProvider()
		{
			this.RememberedUIds = new PEHashSet<int>();
			this.DiscardableUIds = new PEHashSet<int>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UIdProvider"/> class.
		/// </summary>
		/// <param name="commonUIdProvider">The common UId provider.</param>
		internal UIdProvider(ICommonUIdProvider commonUIdProvider) : this()
		{
			if (commonUIdProvider == null)
			{
				throw new ArgumentNullException("commonUIdProvider");
			}

			this.m_CommonUIdProvider = commonUIdProvider;
		}

		#endregion
		
		#region Gettors and Settors

		/// <summary>
		/// Gets the common UId provider.
		/// </summary>
		/// <value>
		/// The common UId provider.
		/// </value>
		internal ICommonUIdProvider CommonUIdProvider
		{
			get
			{
				// The provider is created on demand and cached. The null checks below only return
				// early if that creation yields null.
				return this.m_CommonUIdProvider ?? (this.m_CommonUIdProvider = this.CreateCommonUIdProvider());
			}
		}

		/// <summary>
		/// Gets the remembered UIds.
		/// </summary>
		/// <value>
		/// The remembered UIds.
		/// </value>
		private PEHashSet<int> RememberedUIds { get; }

		/// <summary>
		/// Gets the discardable UIds - We do not have to remember these discardable UIds.
		/// They are simply 'overwritten' by discriptor values of same UId.
		/// </summary>
		/// <value>
		/// The discardable UIds.
		/// </value>
		private PEHashSet<int> DiscardableUIds { get; }

		/// <summary>
		/// Gets or sets a value indicating whether [UIds needed].
		/// </summary>
		/// <value>
		///   <c>true</c> if [UIds needed]; otherwise, <c>false</c>.
		/// </value>
		internal bool UIdsNeeded { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the created UIds are kept.
		/// </summary>
		/// <value>
		///   <c>true</c> if the created UIds are kept; otherwise, <c>false</c>.
		/// </value>
		public bool KeepUIds { get; set; }

		#endregion

		#region private methods

		internal virtual bool OnRememberUId(int uIdToRemember)
		{
			// Non-positive UIds count as remembered without being stored. False means readUId was
			// already remembered, i.e. a duplicate.
			return (uIdToRemember <= 0) || this.RememberedUIds.Add(uIdToRemember);
		}

		#endregion

		/// <summary>
		/// Creates a unique UId more or less randomly.
		/// The call is forwarded to the (shared) common UId provider instance.
		/// </summary>
		/// <returns>A brand new UId</returns>
		public int GetNewUId()
		{
			if (this.CommonUIdProvider == null)
			{
				// 0 stands for "no UId", matching ChooseUId's use of 0.
				return 0;
			}

			bool impendingOverflow;
			return this.CommonUIdProvider.GetOneUId(out impendingOverflow);
		}

		/// <summary>
		/// Stores a UId in the list of discardable UIds.
		/// Values of this list can safely be released. It they
		/// are needed then soon afterwards they will be written
		/// by other 'real' descriptor objects again.
		/// </summary>
		/// <param name="discardableUId">The discardable unique Identifier.</param>
		public virtual void StoreDiscardableUId(int discardableUId)
		{
			if (this.CommonUIdProvider == null)
			{
				throw new InvalidOperationException("Please make sure that CommonUIdProvider is created!");
			}

			// Only positive UIds are collected, so 0 and negatives are never released.
			if (discardableUId > 0)
			{
				this.DiscardableUIds.Add(discardableUId);
			}
		}

		/// <summary>
		/// Releases the discardable UIds.
		/// </summary>
		public void ReleaseDiscardableUIds()
		{
			if (this.CommonUIdProvider == null)
			{
				return;
			}

			// The set is copied to an array and released before it is cleared.
			this.CommonUIdProvider.ReleaseManyUIds(this.DiscardableUIds.ToArray());
			this.DiscardableUIds.Clear();
		}

		/// <summary>
		/// Reset <see cref="UIdProvider"/>
		/// </summary>
		public void Reset()
		{
			if (this.CommonUIdProvider == null)
			{
				return;
			}

			this.CommonUIdProvider.Reset();
			this.UIdsNeeded = false;
			this.RememberedUIds.Clear();
			this.DiscardableUIds.Clear();
		}

		/// <summary>
		/// Reset this instance.
		/// Releases the contained discard UIds.
		/// Initializes with the list of all remembered UIds
		/// and clears the remembered UIds.
		/// </summary>
		public void ResetAndInitUIds()
		{
			if (this.CommonUIdProvider == null)
			{
				return;
			}

			this.ReleaseDiscardableUIds();

			// The remembered UIds become the in-use set, and gaps between them become reusable.
			this.CommonUIdProvider.ResetAndInitialize(this.RememberedUIds.ToArray());
			this.RememberedUIds.Clear();
		}

		/// <summary>
		/// Chooses and returns one of the two UIds as deemed appropriate.
		/// </summary>
		/// <param name="readUId">The read UId.</param>
		/// <param name="createdUId">The created UId.</param>
		/// <returns>read UId or created UId.</returns>
		public int ChooseUId(int readUId, int createdUId)
		{
			// With KeepUIds set, the created UId always wins. Otherwise the read UId is kept and
			// the created UId is queued for release. E.g. read 42 already remembered with created
			// 57 stores 57 as discardable and returns 0.
			int result = createdUId;

			if (this.KeepUIds)
			{
				return result;
			}

			result = readUId;

			if (createdUId > 0)
			{
				this.StoreDiscardableUId(createdUId);
			}

			// A read UId of 0, or one already remembered, yields 0. UIdsNeeded is then raised so
			// new UIds get assigned later.
			if (readUId == 0)
			{
				if (createdUId > 0)
				{
					this.UIdsNeeded = true;
				}
			}
			else if (!this.OnRememberUId(readUId))
			{
				result = 0;
				this.UIdsNeeded = true;
			}

			return result;
		}
	}
}
