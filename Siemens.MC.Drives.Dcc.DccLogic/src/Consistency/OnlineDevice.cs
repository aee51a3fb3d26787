/*
 * Loads consistency data from an online device in the background, driven by a three-step state:
 * NonSync, Syncing, Synced. Loading starts when the first listener subscribes while online, when
 * the device goes online with listeners present, or on an explicit LoadConsistencyData call. The
 * loader comes from the subclass and runs as an async job whose completion is delivered on the
 * user-interface thread. Going offline stops a running load, resets the state to NonSync and
 * clears the data.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Siemens.Automation.Multiuser;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Consistency
{
	internal abstract class OnlineDevice : IDisposable
	{
		public event EventHandler GoneOnlineEvent;
		public event EventHandler GoneOfflineEvent;

		private readonly object m_Lock = new object();

		private DccAsyncJob<object> m_RunningJob;
		private CancellationTokenSource m_CancellationToken = new CancellationTokenSource();
		private StoppableAction m_StoppableAction;

		private State m_State = State.NonSync;

		public event EventHandler<EventArgs> OnConsistencyDataLoadedEvent
		{
			add
			{
				// Only the subscription that finds no listener yet starts a load, and it does so
				// before the handler is added, so this first handler is not called for the Syncing
				// notification.
				if (OnConsistencyDataLoadedImplEvent == null)
				{
					// We got the first client...
					OnFirstClientRegistered();
				}
				OnConsistencyDataLoadedImplEvent += value;
			}
			remove
			{
				OnConsistencyDataLoadedImplEvent -= value;
			}
		}

		private event EventHandler<EventArgs> OnConsistencyDataLoadedImplEvent;

		public bool IsDataLoaded()
		{
			return m_State == State.Synced;
		}

		public void LoadConsistencyData()
		{
			if (!IsOnline())
			{
				return; // Just to be 100% safe...
			}
			lock (m_Lock)
			{
				switch (m_State)
				{
				case State.NonSync:
				{
					m_State = State.Syncing;
					StartDelayedLoadingConsistencyData();
					// Listeners hear about the switch to Syncing right away, and again when the
					// job completes.
					FireConsistencyChangedEvent();
					break;
				}
				// A load that is already running or finished is not restarted.
				case State.Syncing:
				case State.Synced:
				{
					break;
				}
				default:
				{
					Debug.Assert(false, "Are there more states?");
					break;
				}
				}
			}
		}

		protected abstract Action GetLoaderAction(CancellationToken cancellationToken);

		protected internal abstract bool IsOnline();

		protected abstract void ClearConsistencyData();

		protected internal abstract bool IsConsistencyDataNotKhpdAndReallyStoredOnDevice();


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				m_CancellationToken.Dispose();
				if (m_RunningJob != null)
				{
					m_RunningJob.Dispose();
				}
			}
		}

		protected virtual void OnGoneOnline()
		{
			if (OnConsistencyDataLoadedImplEvent != null)
			{
				LoadConsistencyData();
			}

			if (GoneOnlineEvent != null)
			{
				GoneOnlineEvent(this, EventArgs.Empty);
			}
		}

		protected virtual void OnGoneOffline()
		{
			// Stopping only matters while a job is in flight; in every case the state returns to
			// NonSync.
			if (m_State == State.Syncing)
			{
				StopLoadConsistencyData();
			}
			m_State = State.NonSync;
			ClearConsistencyData();

			if (GoneOfflineEvent != null)
			{
				GoneOfflineEvent(this, EventArgs.Empty);
			}
		}

		private void StartDelayedLoadingConsistencyData()
		{
			m_CancellationToken = new CancellationTokenSource();
			Action loaderAction = GetLoaderAction(m_CancellationToken.Token);
			m_RunningJob = new DccAsyncJob<object>(delegate { return WaitTillDeviceNotOverloadedThenUploadConsistencyData(loaderAction, m_CancellationToken.Token); }, "DccConsistencyJob");
			// Each load gets its own StoppableAction, so stopping one never blocks the completion
			// of a later load.
			m_StoppableAction = new StoppableAction(delegate { OnConsistencyDataLoadedInternal(); });
			m_RunningJob.ContinueWith(m_StoppableAction.DataLoaded, ThreadContext.UserInterface);
			m_RunningJob.Start();
		}

		private static object WaitTillDeviceNotOverloadedThenUploadConsistencyData(Action loaderAction, CancellationToken cancellationToken)
		{
			if (!cancellationToken.IsCancellationRequested)
			{
				loaderAction();
			}
			return null;
		}

		private void StopLoadConsistencyData()
		{
			m_StoppableAction.Stop();
			m_CancellationToken.Cancel();
			m_RunningJob = null;
		}

		private void OnFirstClientRegistered()
		{
			if (IsOnline())
			{
				LoadConsistencyData();
			}
		}

		private void OnConsistencyDataLoadedInternal()
		{
			// This guard stops a completion that arrives after the device went offline and the
			// state was reset from marking the data as synced.
			if (m_State == State.Syncing)
			{
				m_State = State.Synced;
				FireConsistencyChangedEvent();
			}
		}

		protected void FireConsistencyChangedEvent()
		{
			if (OnConsistencyDataLoadedImplEvent != null)
			{
				OnConsistencyDataLoadedImplEvent(this, EventArgs.Empty);
			}
		}

		private enum State
		{
			NonSync,
			Syncing,
			Synced
		}
	}

	internal class StoppableAction
	{
		private bool m_Stopped;
		private readonly Action m_Action;

		public StoppableAction(Action a)
		{
			m_Action = a;
		}

		public void Stop()
		{
			m_Stopped = true;
		}

		public void DataLoaded()
		{
			// After Stop, the completion callback is dropped, so a job cancelled when going
			// offline cannot report loaded data.
			if (!m_Stopped)
			{
				m_Action();
			}
		}
	}
}
