/*
 * Tracks which address bits are forced by watching force jobs through OMS subscriptions. GoOnline
 * runs on connect. It downloads one subscription to a job counter and one to job enable states,
 * then queues ExploreJobs. A counter change arms a one-shot timer through StartExploreTimer. When
 * the timer fires, ReadForceJobs reads the counter and calls ExploreJobs if the counter rose. Jobs
 * whose enable reference lacks bit 0 of its access result are dropped from the shared
 * ForceTracker, and IsForced answers from that tracker. SyncObject serialises the locked parts of
 * the callbacks, the timer work and registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Siemens.Automation.OMSPlus.IDs;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.VariableService;
namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation {
	public partial class ForceStatus: IDisposable {
		/// <summary>
		/// Pause in milliseconds between retries of ModifySubscription in RecreateJob.
		/// </summary>
		const int SyncTime = 100;
		/// <summary>
		/// RID of the job-enabled subscription. It is reset to 0 on registration and set only when
		/// a download callback succeeds.
		/// </summary>
		uint JobEnabledSubscriptionRid;
		readonly OmsSession Oms;

		bool Disposed = false;
		/// <summary>
		/// Held by ReadForceJobs, GoOnline, OnTisJobEnabledChanged and StartExploreTimer, so their
		/// locked parts never overlap.
		/// </summary>
		readonly object SyncObject = new object();

		/// <summary>
		/// ReadForceJobs acts only when the device counter exceeds this value. It then stores the
		/// reading in m_NewModifyingJobChangeCounter before calling ExploreJobs.
		/// </summary>
		uint m_ModifyingJobChangeCounter;
		uint m_NewModifyingJobChangeCounter;

		/// <summary>
		/// One-shot timer: StartExploreTimer arms it with Timeout.Infinite as the period, and it
		/// runs ReadForceJobs on a pool thread.
		/// </summary>
		readonly Timer TimeDelayedUpdate;
		int m_SkippedExploreCount;

		readonly ForceTracker ForceTracker = new ForceTracker();

		/// <summary>
		/// RID of the counter subscription, set by its download callback; ReadForceJobs looks the
		/// subscription object up by this value.
		/// </summary>
		uint m_TisSubsystemSubscriptionRid;

		/// <summary>
		/// Starts with a no-op handler so it can be raised without a null check.
		/// </summary>
		public event Action Changed = () => { };

		/// <summary>
		/// Connected is hooked before IsConnected is checked. A session that is already up is
		/// handled at once, and later connects call GoOnline again.
		/// </summary>
		public ForceStatus(OmsSession oms) {
			this.RegisterSingleton();
			Oms = oms;
			TimeDelayedUpdate = new Timer(ReadForceJobs);
			Oms.Connected += GoOnline;
			if(Oms.IsConnected())
				GoOnline();
		}

		/// <summary>
		/// Repeated calls return early. After disposal, queued timer or pool work sees Disposed and
		/// returns.
		/// </summary>
		public void Dispose() {
			if(Disposed)
				return;
			TimeDelayedUpdate?.Dispose();
			Disposed = true;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Timer callback. It wraps the counter subscription object and reads its first reference's
		/// target value as a uint. It calls ExploreJobs when that value exceeds the stored counter,
		/// and any failed step returns early.
		/// </summary>
		void ReadForceJobs(object a) {
			Subscription modifyJobCounterSubscription = new Subscription();
			Siemens.Automation.OMSPlus.Managed.Object ModifyJobCounterObject = new Siemens.Automation.OMSPlus.Managed.Object();
			Value ModifyJobCounterValue = new Value();

			SubscriptionReferenceIterator sri = null;
			lock(SyncObject) {
				try {
					if(Disposed)
						return;

					ProxyRoot root = Oms.Current?.ProxyObjectRoot;
					if(root == null)
						return;

					if(root.GetObjectFromID(m_TisSubsystemSubscriptionRid, ref ModifyJobCounterObject).Failed)
						return;

					if(modifyJobCounterSubscription.SetObject(ModifyJobCounterObject).Failed)
						return;

					sri = modifyJobCounterSubscription.getAttributeReferenceIterator();
					SubscriptionAttributeReference sar = sri.Current;
					// Bit 0 of the access result must be set before the value is read.
					if(sar == null || (sar.getAccessResult() & 1) == 0)
						return;

					if(sar.getTargetValue(ref ModifyJobCounterValue).Failed)
						return;

					uint modifyJobCounterValue = 0;
					if(ModifyJobCounterValue.GetValue(ref modifyJobCounterValue).Failed)
						return;

					// Example: stored 4, read 5 stores 5 as the new counter and explores; a
					// reading of 4 or less does nothing.
					if(modifyJobCounterValue > m_ModifyingJobChangeCounter) {
						m_NewModifyingJobChangeCounter = modifyJobCounterValue;
						ExploreJobs(null);
					}
				} finally {
					ModifyJobCounterObject?.Dispose();
					modifyJobCounterSubscription.Dispose();
					if(sri != null) {
						sri.Cleanup();
						sri.Dispose();
					}
					ModifyJobCounterValue?.Dispose();
					Changed();
				}
			}
		}

		/// <summary>
		/// Rebuilds the tracker from one job's buffers and adds two references to that job to the
		/// job-enabled subscription. Any unexpected buffer or OMS failure ends it quietly.
		/// </summary>
		void RecreateJob(uint jobRid, bool continuing, bool enabled, byte[] triggerBuffer, byte[] requestBuffer, byte[] resultBuffer) {
			if(triggerBuffer == null || requestBuffer == null)
				return;
			// The first byte must equal TriggerBuffer ignoring bit 0, and bit 0 must be clear:
			// 0x10 passes, while 0x11 fails the next check.
			if((triggerBuffer[0] & ~1) != (byte)Tis.PlusToken.TriggerBuffer)
				return;
			if((triggerBuffer[0] & 1) > 0)
				return;
			if(triggerBuffer[1] != (byte)Tis.Trigger.Event.Smart)
				return;

			// Each decoded address becomes a bit range recorded under this job; offset 8 and width
			// 4 give bits 8 to 11.
			Dictionary<Address, byte[]> forceArea = new ForceRequestDecoder().Decode(requestBuffer);

			// Clearing first leaves only this job's forces in the tracker.
			ForceTracker.Clear();
			foreach(var addr in forceArea.Keys) {
				IEnumerable<long> bits = GetRange(addr.BitOffset, addr.BitWidth);
				ForceTracker.AddForceFromJob(jobRid, addr.Area, forceArea[addr], bits);
			}


			Subscription jobEnabledSubscription = new Subscription();
			try {
				Error error = Oms.Current.ModifySubscription(new Rid(JobEnabledSubscriptionRid), ref jobEnabledSubscription, false);
				// One attempt plus up to three retries spaced SyncTime apart, so at most four
				// calls and about 300 ms of sleep.
				int maxRetry = 3;
				while(error.Failed && maxRetry-- > 0) {
					Thread.Sleep(SyncTime);
					error = Oms.Current.ModifySubscription(new Rid(JobEnabledSubscriptionRid), ref jobEnabledSubscription, false);
				}
				if(error.Failed)
					return;

				Rid forceValueBuffer = new Rid(7);
				uint ser = 0;
				error = jobEnabledSubscription.AddAttributeReference(ref ser, new Rid(jobRid), new Aid(2688), forceValueBuffer, 5);
				if(error.Failed)
					return;

				ser = 0;
				error = jobEnabledSubscription.AddAttributeReference(ref ser, new Rid(jobRid), new Aid(2703), forceValueBuffer, 5);
				if(error.Failed)
					return;

				// Reuses OnJobEnabledSubscriptionDownloadFinished, which records the subscription
				// RID on success.
				error = Oms.Current.DownloadSubscriptionCB(jobEnabledSubscription, 1, OnJobEnabledSubscriptionDownloadFinished);
			} finally {
				jobEnabledSubscription?.Dispose();
			}
		}

		/// <summary>
		/// Reads element i of a link list as a Rid; any failure yields Rid(0).
		/// </summary>
		static Rid GetJobRid(Value links, uint i) {
			Value enabledLink = new Value();
			if(!links.GetValue(i, ref enabledLink).Failed) {
				using(enabledLink) {
					Rid jobRid = new Rid();
					if(!enabledLink.GetValue(ref jobRid).Failed)
						return jobRid;
				}
			}
			return new Rid(0);
		}



		/// <summary>
		/// Lazily yields size consecutive values from start: (3, 4) gives 3, 4, 5, 6. A zero or
		/// negative size yields nothing.
		/// </summary>
		static IEnumerable<long> GetRange(long start, long size) {
			for(long x = start; size > 0; size--, x++) {
				yield return x;
			}
		}

		/// <summary>
		/// False while disconnected. Otherwise true if any bit of the address overlaps a forced bit
		/// in its area: with {8..15} forced, offset 12 and width 1 give true.
		/// </summary>
		public bool IsForced(Address address) {
			if(!Oms.IsConnected())
				return false;

			IEnumerable<long> range = GetRange(address.BitOffset, address.BitWidth);
			return ForceTracker.GetForcedBits(address.Area).Intersect(range).Any();
		}

		/// <summary>
		/// Does nothing after disposal or without a current session.
		/// </summary>
		public void GoOnline() {
			if(Disposed)
				return;

			if(Oms.Current == null)
				return;

			Subscription modifyJobCounterChanged = null;
			Subscription jobEnabledSubscription = null;
			lock(SyncObject) {
				try {
					if(!RegisterForForceChangeNotifications(Oms.Current, out modifyJobCounterChanged))
						return;
					if(!RegisterForJobEnabledNotifications(Oms.Current, out jobEnabledSubscription))
						return;

					// ExploreJobs is queued only if both registrations succeeded, and it runs on a
					// pool thread.
					ThreadPool.QueueUserWorkItem(ExploreJobs);
				} finally {
					modifyJobCounterChanged?.Dispose();
					jobEnabledSubscription?.Dispose();
				}
			}
		}

		/// <summary>
		/// Creates a target-side subscription that reports changes to
		/// OnTisSubsystemJobCounterChanged, adds one attribute reference and downloads it. Any
		/// failed step returns false.
		/// </summary>
		bool RegisterForForceChangeNotifications(ClientSession omsClientSession, out Subscription modifyJobCounterChanged) {
			modifyJobCounterChanged = new Subscription();
			// Reset so that ReadForceJobs sees 0 until the new download succeeds.
			m_TisSubsystemSubscriptionRid = 0;
			if(omsClientSession.CreateSubscription(ref modifyJobCounterChanged, SubscriptionRouteMode.TargetSide, 1, OnTisSubsystemJobCounterChanged).Failed)
				return false;
			modifyJobCounterChanged.Name = "ModifyJobCounterChanged";

			uint ser = 0;
			Error ms = modifyJobCounterChanged.AddAttributeReference(ref ser, new Rid(11),
				new Aid(3627), new Rid(1), 5);
			if(ms.Failed)
				return false;

			ClientSession.DownloadObjectCBHandler dlCb = (ServiceCBData callbackData, Siemens.Automation.OMSPlus.Managed.Object objectPtr, ActivateResponse[] responseList) => {
				if(!callbackData.Result.Failed)
					m_TisSubsystemSubscriptionRid = objectPtr.RID.RID;
			};

			ms = omsClientSession.DownloadSubscriptionCB(modifyJobCounterChanged, 1, dlCb);
			if(ms.Failed)
				return false;
			return true;
		}

		/// <summary>
		/// Creates and downloads a subscription with no references whose changes go to
		/// OnTisJobEnabledChanged; RecreateJob adds job references to it.
		/// </summary>
		bool RegisterForJobEnabledNotifications(ClientSession omsClientSession, out Subscription jobEnabledSubscription) {
			jobEnabledSubscription = new Subscription();
			JobEnabledSubscriptionRid = 0;
			if(omsClientSession.CreateSubscription(ref jobEnabledSubscription, SubscriptionRouteMode.TargetSide, 1, OnTisJobEnabledChanged).Failed)
				return true;
			jobEnabledSubscription.Name = "JobEnabledChanged";
			return !omsClientSession.DownloadSubscriptionCB(jobEnabledSubscription, 1, OnJobEnabledSubscriptionDownloadFinished).Failed;
		}

		void OnJobEnabledSubscriptionDownloadFinished(ServiceCBData callbackData, Siemens.Automation.OMSPlus.Managed.Object objectPtr, ActivateResponse[] responseList) {
			if(!callbackData.Result.Failed)
				JobEnabledSubscriptionRid = objectPtr.RID.RID;
		}

		/// <summary>
		/// Each reference whose access result has bit 0 clear has its target job removed from the
		/// tracker. Changed is raised once if any job was removed.
		/// </summary>
		void OnTisJobEnabledChanged(ServiceCBData cbData, Siemens.Automation.OMSPlus.Managed.Object subscriptionObject, int changedElements) {
			if(cbData.Result.Failed)
				return;
			lock(SyncObject) {
				Subscription changedSubscription = new Subscription();
				if(changedSubscription.SetObject(subscriptionObject).Failed)
					return;

				bool hasChanged = false;
				using(changedSubscription) {
					using(SubscriptionReferenceIterator references = changedSubscription.getAttributeReferenceIterator()) {

						for(; references.Current != null; references.Next()) {
							if((references.Current.getAccessResult() & 1) == 0) {
								uint jobRid = references.Current.getTargetRID().RID;
								ForceTracker.RemoveJob(jobRid);
								hasChanged = true;
							}
						}
						references.Cleanup();
					}
				}

				if(hasChanged)
					Changed();
			}
		}

		/// <summary>
		/// Hands off to the thread pool, so the OMS callback returns without waiting for
		/// SyncObject.
		/// </summary>
		void OnTisSubsystemJobCounterChanged(ServiceCBData cbData, Siemens.Automation.OMSPlus.Managed.Object subscriptionObject, int changedElements) {
			if(cbData.Result.Failed)
				return;
			ThreadPool.QueueUserWorkItem(StartExploreTimer);
		}

		/// <summary>
		/// Debounces counter changes. Each of the first ten calls pushes the timer 2000 ms out and
		/// counts a skip; after that it fires at once. Example: eleven changes 1 s apart defer the
		/// read until the eleventh, which triggers it immediately.
		/// </summary>
		void StartExploreTimer(object a) {
			lock(SyncObject) {
				if(Disposed)
					return;
				if(m_SkippedExploreCount < 10) {
					TimeDelayedUpdate.Change(2000, Timeout.Infinite);
					m_SkippedExploreCount++;
				} else {
					TimeDelayedUpdate.Change(0, Timeout.Infinite);
				}
			}
		}

		/// <summary>
		/// Records the counter subscription RID on a successful download, like the handler in
		/// RegisterForForceChangeNotifications.
		/// </summary>
		void OnForceJobCB(ServiceCBData callbackData, Siemens.Automation.OMSPlus.Managed.Object objectPtr, ActivateResponse[] responseList) {
			if(!callbackData.Result.Failed)
				m_TisSubsystemSubscriptionRid = objectPtr.RID.RID;
		}
	}
}
