using System;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.FunctionCharts.FcpServer
{
	// The value types of the FcpOptiX.dll interface, as FcpServer's imports pass them.

	/// <summary>A native context or object handle; zero is none.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct Handle
	{
		internal IntPtr m_Data;

		public bool isNull() { return m_Data == IntPtr.Zero; }
	};

	/// <summary>The status every FcpOptiX call reports; Code is an ErrorCode.</summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct RESULT
	{
		internal int Code;

		public bool IsOK { get { return Code == (int)ErrorCode.OK; } }

		/// <summary>"OK", "WARNING" (the codes named Warning_...) or "ERROR".</summary>
		public string Category
		{
			get { return IsOK ? "OK" : ((ErrorCode)Code).ToString().StartsWith("Warning_", StringComparison.Ordinal) ? "WARNING" : "ERROR"; }
		}
	};

	/// <summary>A name handed to the native side (an ANSI string).</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct StringBuffer
	{
		[MarshalAs(UnmanagedType.LPStr)]
		internal string m_Text;

		public StringBuffer(string text) { m_Text = text; }

		public override string ToString() { return m_Text; }
	};

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct NodeID { internal UInt32 m_Id; };

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct ContextID { internal UInt32 m_Id; };

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct UserTag { internal IntPtr m_Data; };
}
