/*
 * Tracks parameter and pin addresses to watch and feeds them to two optional readers, turning
 * their cyclic results into online value results for one callback. Add and Remove only queue
 * changes in pending lists. ModifyParameter and ModifyPin hand those lists to the readers once
 * m_StartedOrModified is set, then clear them. Start therefore has to precede Modify for changes
 * to reach a reader; earlier changes wait for Start. m_LockObject guards the address and pending
 * lists against the reader callbacks and the reader setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using DataTypeHelper = Siemens.MC.Drives.Dcc.Common.DataType.DataTypeHelper;
using OnlineValueCallback = Siemens.Welrator.FunctionCharts.Logic.Interfaces.OnlineValueCallback;

namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
	/// <summary>
	///     Class for cyclic reading of online values.
	/// </summary>
	internal sealed class SinamicsOnlineCyclicReader : IOnlineCyclicReader, IDisposable
	{
		/// <summary>
		///     All addresses which should be read in online mode and can be supplied to the read service.
		/// </summary>
		private readonly IList<SinamicsOnlineAddress> m_OnlineAddresses = new List<SinamicsOnlineAddress>();

		/// <summary>
		/// Pin addresses currently watched; the pin callback walks this list to decide which
		/// results to report.
		/// </summary>
		private readonly IList<SinamicsOnlinePinAddress> m_OnlinePinAddresses = new List<SinamicsOnlinePinAddress>();

		/// <summary>
		///     List of added parameters, which were not forwarded to the read service.
		/// </summary>
		private readonly IList<ushort> m_AddedParameters = new List<ushort>();

		/// <summary>
		///     List of removed parameters, which were not forwarded to the read service.
		/// </summary>
		private readonly IList<ushort> m_RemovedParameters = new List<ushort>();

		/// <summary>
		/// Pin keys queued for the next ModifyTracedPins call, built the same way as in
		/// TypedPinAddressFactory.
		/// </summary>
		private readonly IList<DccTypedPinAddress> m_AddedPins = new List<DccTypedPinAddress>();

		/// <summary>
		/// Pin keys queued for removal on the next ModifyTracedPins call.
		/// </summary>
		private readonly IList<DccTypedPinAddress> m_RemovedPins = new List<DccTypedPinAddress>();

		/// <summary>
		///     Callback, which receives the read online values.
		/// </summary>
		private OnlineValueCallback m_OnlineValueCallback;

		/// <summary>
		///     The parameter read service object.
		/// </summary>
		private IDccParameterReader m_ParameterReader;

		/// <summary>
		/// Optional pin reader. Either reader may be null, and each step checks the two readers
		/// separately.
		/// </summary>
		private IOnlineDccPinReader m_PinReader;

		/// <summary>
		///     Flag to ensure, that modifications are forwarded to the read service before start was called.
		/// </summary>
		private bool m_StartedOrModified;

		/// <summary>
		///     The lock object
		/// </summary>
		private readonly object m_LockObject = new object();

		#region Construction

		/// <summary>
		///     Initializes a new instance of the <see cref="SinamicsOnlineCyclicReader" /> class.
		/// </summary>
		/// <param name="parameterReader">The parameter read service.</param>
		/// <param name="pinReader">The pin reader.</param>
		public SinamicsOnlineCyclicReader(IDccParameterReader parameterReader, IOnlineDccPinReader pinReader)
		{
			// Either argument may be null; the matching reader can be supplied later through
			// SetParameterReader or SetPinReader.
			m_ParameterReader = parameterReader;
			m_PinReader = pinReader;
		}

		#endregion Construction

		#region IOnlineCyclicReader Members

		/// <summary>
		/// Routes by concrete address type, and any other address type is ignored. A parameter
		/// queues its number and is tracked. A pin's key is built from root chart id, block id, pin
		/// id and watch data type, the same recipe TypedPinAddressFactory uses, so the pin callback
		/// can find its results. Adding the same address twice tracks it twice.
		/// </summary>
		public void Add(IOnlineAddress onlineAddress)
		{
			var parameterAddress = onlineAddress as SinamicsOnlineAddress;
			SinamicsOnlinePinAddress pinAddress = onlineAddress as SinamicsOnlinePinAddress;
			if (parameterAddress != null)
			{
				lock (m_LockObject)
				{
					m_AddedParameters.Add(parameterAddress.ParameterNumber);
					m_OnlineAddresses.Add(parameterAddress);
				}
			}
			else
			{
				if (pinAddress != null)
				{
					var key = new DccTypedPinAddress((uint) pinAddress.Pin.Block.UChart.RootChartId, (uint) pinAddress.Pin.Block.BlockId, pinAddress.Pin.PinId, pinAddress.Pin.GetWatchDataType());
					lock (m_LockObject)
					{
						m_OnlinePinAddresses.Add(pinAddress);
						m_AddedPins.Add(key);
					}
				}
			}
		}

		public void Modify()
		{
			// Until Start has set the flag, nothing is forwarded and changes stay queued. The flag
			// is read here without taking the lock.
			if (m_StartedOrModified && m_ParameterReader != null)
			{
				ModifyParameter();
			}
			if (m_StartedOrModified && m_PinReader != null)
			{
				ModifyPin();
			}
		}

		/// <summary>
		/// List.Remove matches through Equals: by parameter number for parameters, by domain object
		/// for pins. Only the first match is removed. The removal is queued for the reader even if
		/// the address was never added.
		/// </summary>
		public void Remove(IOnlineAddress onlineAddress)
		{
			var parameterAddress = onlineAddress as SinamicsOnlineAddress;
			SinamicsOnlinePinAddress pinAddress = onlineAddress as SinamicsOnlinePinAddress;
			if (parameterAddress != null)
			{
				lock (m_LockObject)
				{
					m_RemovedParameters.Add(parameterAddress.ParameterNumber);
					m_OnlineAddresses.Remove(parameterAddress);
				}
			}
			else
			{
				if (pinAddress != null)
				{
					var key = new DccTypedPinAddress((uint) pinAddress.Pin.Block.UChart.RootChartId, (uint) pinAddress.Pin.Block.BlockId, pinAddress.Pin.PinId, pinAddress.Pin.GetWatchDataType());
					lock (m_LockObject)
					{
						m_RemovedPins.Add(key);
						m_OnlinePinAddresses.Remove(pinAddress);
					}
				}
			}
		}

		public void Start(OnlineValueCallback updateCallback)
		{
			// The flag is set first so that ModifyParameter and ModifyPin pass their guard. Only
			// pending additions trigger a flush before a reader starts; if only removals are
			// pending, they wait for the next Modify.
			m_OnlineValueCallback = updateCallback;
			m_StartedOrModified = true;

			if (m_ParameterReader != null)
			{
				if (m_AddedParameters.Count > 0)
				{
					ModifyParameter();
				}
				m_ParameterReader.Start(OnlineParameterValueCallback);
			}
			if (m_PinReader != null)
			{
				if (m_AddedPins.Count > 0)
				{
					ModifyPin();
				}
				m_PinReader.Start(OnlinePinValueCallback);
			}
		}

		/// <summary>
		/// Only the readers are stopped; the callback, flag and lists are kept, so calling Start
		/// again resumes with the same addresses.
		/// </summary>
		public void Stop()
		{
			if (m_ParameterReader != null)
			{
				m_ParameterReader.Stop();
			}
			if (m_PinReader != null)
			{
				m_PinReader.Stop();
			}
		}

		#endregion IOnlineCyclicReader Members

		/// <summary>
		///     Sets the parameter read service.
		/// </summary>
		/// <param name="parameterReader">The parameter read service.</param>
		public void SetParameterReader(IDccParameterReader parameterReader)
		{
			// Monitor locks are reentrant, so the nested lock in ModifyParameter does not
			// deadlock. If reading has already started, the new reader first receives the pending
			// changes and is then started with the parameter callback. The replaced reader is left
			// as it is.
			lock (m_LockObject)
			{
				m_ParameterReader = parameterReader;
				if (m_StartedOrModified)
				{
					ModifyParameter();
					m_ParameterReader.Start(OnlineParameterValueCallback);
				}
			}
		}

		public void SetPinReader(IOnlineDccPinReader pinReader)
		{
			// Same swap as SetParameterReader for the pin reader, but it is performed inside an
			// action passed to DccAsyncJob.ExecuteAsyncActionInMain, under the lock.
			DccAsyncJob.ExecuteAsyncActionInMain(() =>
			{
				lock (m_LockObject)
				{
					m_PinReader = pinReader;
					if (m_StartedOrModified)
					{
						ModifyPin();
						m_PinReader.Start(OnlinePinValueCallback);
					}
				}
			});
		}

		#region IDisposable

		/// <summary>
		///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///     Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		///     <c>true</c> to release both managed and unmanaged resources;<c>false</c> to release only unmanaged resources.
		/// </param>
		private void Dispose(bool disposing)
		{
			// A reader is disposed only if reading was started; a reader that was never started
			// stays referenced. The pending change lists are not cleared, only the watched address
			// lists.
			if (disposing)
			{
				if (m_StartedOrModified && m_ParameterReader != null)
				{
					m_ParameterReader.Dispose();
					m_ParameterReader = null;
				}
				if (m_StartedOrModified && m_PinReader != null)
				{
					m_PinReader.Dispose();
					m_PinReader = null;
				}

				lock (m_LockObject)
				{
					m_OnlineAddresses.Clear();
					m_OnlinePinAddresses.Clear();
				}
			}
		}

		#endregion IDisposable

		/// <summary>
		/// Reports only tracked addresses found in the results. Example: P1 and P2 are tracked and
		/// the results contain only P1, so the callback gets one result for P1 with the read
		/// timestamp and valid time 0. The callback is invoked under the lock, even with an empty
		/// list.
		/// </summary>
		private void OnlineParameterValueCallback(DccParameterReadResults parameterReadResults)
		{
			if (m_OnlineValueCallback == null)
			{
				return;
			}

			lock (m_LockObject)
			{
				var onlineValueResults = new List<SinamicsOnlineValueResult>();
				foreach (SinamicsOnlineAddress onlineAddress in m_OnlineAddresses)
				{
					if (parameterReadResults.ReadResults.ContainsKey(onlineAddress.ParameterNumber))
					{
						object value = parameterReadResults.ReadResults[onlineAddress.ParameterNumber];

						// A non-null value is turned into its storage string by DataTypeHelper; a
						// null value gets a fixed marker instead.
						string dataType = value == null ? ":O" : DataTypeHelper.GetCFCStringStorageFormat(value);

						onlineValueResults.Add(new SinamicsOnlineValueResult(onlineAddress, parameterReadResults.TimeStamp, 0, dataType));
					}
				}

				m_OnlineValueCallback(onlineValueResults);
			}
		}

		/// <summary>
		/// Same pattern as the parameter callback, but the work is passed to
		/// DccAsyncJob.ExecuteAsyncActionInMain. The key is rebuilt per pin, so a pin whose chart,
		/// block, id or watch type changed after Add no longer matches its queued key.
		/// </summary>
		private void OnlinePinValueCallback(OnlineDccPinValueCollection pinReadResults)
		{
			if (m_OnlineValueCallback == null)
			{
				return;
			}

			DccAsyncJob.ExecuteAsyncActionInMain(() =>
			{
				lock (m_LockObject)
				{
					var onlineValueResults = new List<SinamicsOnlineValueResult>();
					foreach (SinamicsOnlinePinAddress onlineAddress in m_OnlinePinAddresses)
					{
						UBlockPin pin = onlineAddress.Pin;
						DccTypedPinAddress address = TypedPinAddressFactory(pin);

						if (pinReadResults.ReadResults.ContainsKey(address))
						{
							object value = pinReadResults.ReadResults[address];
							// The string for a pin value is formatted with the pin's IEC data type
							// converted to the Dcc form; null again gets a fixed marker.
							string dataType = value == null ? "O:" : DataTypeHelper.GetCFCStringStorageFormat(value, DataTypeHelper.ConvertToDcc(pin.PinIecTypeInfo.DataType));
							// For a non-null value on a BICO input pin, a trailing space is
							// appended to the string.
							if (value != null && pin.IsBico && pin.IsInput)
							{
								dataType += " ";
							}
							onlineValueResults.Add(new SinamicsOnlineValueResult(onlineAddress, pinReadResults.TimeStamp, 0, dataType));
						}
					}

					m_OnlineValueCallback(onlineValueResults);
				}
			});
		}

		/// <summary>
		///     Call the modify of the corresponding parameter read service.
		/// </summary>
		private void ModifyParameter()
		{
			lock (m_LockObject)
			{
				if (m_StartedOrModified && m_ParameterReader != null)
				{
					// The pending lists are cleared right after the call, so each flush sends only
					// the changes queued since the previous one.
					m_ParameterReader.ModifyTracedParameters(m_AddedParameters, m_RemovedParameters);
					m_AddedParameters.Clear();
					m_RemovedParameters.Clear();
				}
			}
			m_StartedOrModified = true;
		}

		private void ModifyPin()
		{
			lock (m_LockObject)
			{
				if (m_StartedOrModified && m_PinReader != null)
				{
					// Same flush as ModifyParameter, for pin keys.
					m_PinReader.ModifyTracedPins(m_AddedPins, m_RemovedPins);
					m_AddedPins.Clear();
					m_RemovedPins.Clear();
				}
			}
			m_StartedOrModified = true;
		}

		/// <summary>
		/// Key recipe shared with Add and Remove; all three must stay identical for lookups to
		/// match.
		/// </summary>
		private DccTypedPinAddress TypedPinAddressFactory(UBlockPin pin)
		{
			return new DccTypedPinAddress((uint) pin.Block.UChart.RootChartId,
			                                   (uint) pin.Block.BlockId,
			                                   pin.PinId,
			                                   pin.GetWatchDataType());
		}
	}
}
