using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
	/// <summary>
	///    A Online Value Result 
	/// </summary>
	internal class SinamicsOnlineValueResult : SinamicsResult, IOnlineValueResult, IEsResult
	{
		#region Members

		/// <summary>
		///    The address
		/// </summary>
		private readonly IOnlineAddress m_Address;

		/// <summary>
		///    The timestamp
		/// </summary>
		private readonly DateTime m_Timestamp;

		/// <summary>
		///    The validtime
		/// </summary>
		private readonly int m_Validtime;

		/// <summary>
		///    The iec value
		/// </summary>
		private readonly string m_IecValue;

		#endregion Members

		/// <summary>
		///    Initializes a new instance of the <see cref="SinamicsOnlineValueResult" /> class.
		/// </summary>
		/// <param name="address">The address.</param>
		/// <param name="timestamp">The timestamp.</param>
		/// <param name="validtime">The validtime.</param>
		/// <param name="value">The value.</param>
		public SinamicsOnlineValueResult(IOnlineAddress address, DateTime timestamp, int validtime, string value)
			: base(SinamicsResultCode.Ok)
		{
			// Every instance reports SinamicsResultCode.Ok, so this type never carries an error
			// code.
			m_Address = address;
			m_Timestamp = timestamp;
			m_Validtime = validtime;
			// The value is stored exactly as the caller formatted it, for example the
			// DataTypeHelper string built by the cyclic reader.
			m_IecValue = value;
		}

		#region IOnlineValueResult

		/// <summary>
		///    Value in IEC representation.
		/// </summary>
		/// <value>The iec value.</value>
		/// <remarks>Implementation orientated towards the CstrDataTypeHelper implementation</remarks>
		public string IecValue
		{
			get { return m_IecValue; }
		}

		/// <summary>
		///    Gets solely the online address of the result.
		/// </summary>
		/// <value>The online address.</value>
		public IOnlineAddress OnlineAddress
		{
			get { return m_Address; }
		}

		/// <summary>
		///    Gets the time stamp of the result.
		/// </summary>
		/// <value>The timestamp.</value>
		public DateTime Timestamp
		{
			// This is the time stamp of the whole read, shared by every result built from that
			// read.
			get { return m_Timestamp; }
		}

		/// <summary>
		///    Gets the valid time of the result.
		/// </summary>
		/// <value>The valid time.</value>
		public int ValidTime
		{
			// This is whatever the caller passed in. The cyclic reader always passes 0.
			get { return m_Validtime; }
		}

		#endregion IOnlineValueResult
	}
}
