using System;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
	/// <summary>
	///     An Online Address which represents a Sinamics Parameter
	/// </summary>
	internal class SinamicsOnlineAddress : IOnlineAddress
	{
		#region Members

		/// <summary>
		///     The parameter number
		/// </summary>
		private readonly ushort m_ParameterNumber;

		#endregion Members

		#region Constructor

		/// <summary>
		///     Initializes a new instance of the <see cref="SinamicsOnlineAddress" /> class.
		/// </summary>
		/// <param name="parameterNumber">The parameter number.</param>
		public SinamicsOnlineAddress(int parameterNumber)
		{
			// In the default unchecked context, numbers outside 0..65535 wrap around; for example,
			// 70000 becomes 4464.
			m_ParameterNumber = (ushort)parameterNumber;
		}

		#endregion Constructor

		#region IOnlineAddress

		/// <summary>
		/// Equality and the hash depend only on the parameter number. Any two addresses for the
		/// same parameter therefore match, and the reader's list Remove relies on this.
		/// </summary>
		public override bool Equals(Object obj)
		{
			var address = obj as SinamicsOnlineAddress;

			return address != null && m_ParameterNumber == address.m_ParameterNumber;
		}

		public override int GetHashCode()
		{
			return m_ParameterNumber.GetHashCode();
		}

		#endregion IOnlineAddress

		/// <summary>
		///    Gets the parameter number
		/// </summary>
		/// <value>The parameter number.</value>
		public ushort ParameterNumber
		{
			get
			{
				return m_ParameterNumber;
			}
		}

		public string DisplayString
		{
			get
			{
				return "throw new NotImplementedException();";
			}
		}
	}
}
