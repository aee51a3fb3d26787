/*
 * Base class for consistency-state providers bound to a RealOnlineDeviceProxy. It checks the
 * proxy's online, loaded, stored-data and compatibility status before handing the comparison to
 * subclasses through CompareObjects. Both proxy events, data loaded and gone offline, are raised
 * again as ValueChangedEvent with this provider as sender, so listeners query Value again.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
	internal abstract class ConsistencyStateProviderForRealOnlineDevice : IConsistencyStateProvider
	{
		protected readonly RealOnlineDeviceProxy m_RealOnlineDeviceProxy;

		protected ConsistencyStateProviderForRealOnlineDevice(RealOnlineDeviceProxy realOnlineDeviceProxy)
		{
			m_RealOnlineDeviceProxy = realOnlineDeviceProxy;
			m_RealOnlineDeviceProxy.OnConsistencyDataLoadedEvent += OnValueChanged;
			m_RealOnlineDeviceProxy.GoneOfflineEvent += OnValueChanged;
		}

		/// <summary>
		/// The checks run in a fixed order: offline gives NotAvailable, data not yet loaded gives
		/// EvaluationIsStillRunning, no stored data gives NotAvailable, incompatible data gives
		/// Incompatible; only after all of these does CompareObjects run.
		/// </summary>
		public ConsistencyState Value(ConsistencyEvaluationMode mode = ConsistencyEvaluationMode.Normal)
		{
			if (!m_RealOnlineDeviceProxy.IsOnline())
			{
				return ConsistencyState.NotAvailable;
			}
			if (!m_RealOnlineDeviceProxy.IsDataLoaded())
			{
				return ConsistencyState.EvaluationIsStillRunning;
			}
			if (!m_RealOnlineDeviceProxy.IsConsistencyDataNotKhpdAndReallyStoredOnDevice())
			{
				return ConsistencyState.NotAvailable;
			}
			if (!m_RealOnlineDeviceProxy.IsConsistencyDataCompatible())
			{
				return ConsistencyState.Incompatible;
			}
			return CompareObjects(mode);
		}

		protected abstract ConsistencyState CompareObjects(ConsistencyEvaluationMode mode);

		public event EventHandler ValueChangedEvent;

		/// <summary>
		/// Example: an offline value with a null online value gives OnlyAExists; two values that
		/// are Equal give Equal; two nulls give NotAvailable.
		/// </summary>
		protected static ConsistencyState CompareFingerprints<T>(T? offlineFp, T? onlineSeqFp) where T : struct, IEquatable<T>
		{
			if (!offlineFp.HasValue && !onlineSeqFp.HasValue)
			{
				return ConsistencyState.NotAvailable;
			}
			if (offlineFp.HasValue && !onlineSeqFp.HasValue)
			{
				return ConsistencyState.OnlyAExists;
			}
			if (!offlineFp.HasValue && onlineSeqFp.HasValue)
			{
				return ConsistencyState.OnlyBExists;
			}
			if (offlineFp.Value.Equals(onlineSeqFp.Value))
			{
				return ConsistencyState.Equal;
			}
			return ConsistencyState.Different;
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			this.ValueChangedEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
