/*
 * Sends text entries to the native logging function in ES_LOG.DLL under one client name. On the
 * first entry, the client checks that the DLL file exists. If a version was given, it sends a
 * begin banner first. The native call writes the log mode back into m_esLogMode, and any mode
 * other than enabled switches the client off. Nothing sets m_isStillActive back to true after
 * that.
 */
using System;
using System.Runtime.InteropServices;
namespace EsLog
{
	class EsLogClient
	{
		enum ES_LOG_MODE : byte {
			ES_LOG_UNDEF	= 0,
			ES_LOG_DISABLED	= 1,
			ES_LOG_ENABLED	= 2
		};

		/// <summary>
		/// Kept as a byte rather than ES_LOG_MODE so it can be passed by ref to the native call,
		/// which overwrites it on every call.
		/// </summary>
		byte		m_esLogMode;
		bool		m_isStillActive;
		string		m_clientName;
		string		m_clientVersion;

		class EsLogDLL
		{
			[DllImport("ES_LOG.DLL",
				EntryPoint = "eslog_logEventV2",
				SetLastError = false,
				CharSet = CharSet.Ansi,
				CallingConvention = CallingConvention.Cdecl)]
			public static extern void eslog_logEventV2(string clientName, string entry, ref byte logMode);
		}

		public EsLogClient(string clientName)
		{
			m_esLogMode			= (byte)ES_LOG_MODE.ES_LOG_UNDEF;
			m_isStillActive		= true;
			m_clientName		= clientName;
			m_clientVersion		= "";
		}

		public EsLogClient(string clientName, string clientVersion)
		{
			m_esLogMode			= (byte)ES_LOG_MODE.ES_LOG_UNDEF;
			m_isStillActive		= true;
			m_clientName		= clientName;
			m_clientVersion		= clientVersion;
		}

		public bool isStillActive()
		{
			return m_isStillActive;
		}

		public void enterLogEventString(string entry)
		{

			if (m_isStillActive == true)
			{
				// truncate string after 1000 characters
				if (entry.Length > 1000) {
					// A 1500-character entry keeps only its first 1000 characters before it is
					// marshalled as ANSI text.
					entry = entry.Substring(0, 1000);
				}

				if (m_esLogMode == (byte)ES_LOG_MODE.ES_LOG_UNDEF)
				{
					// The relative path is resolved against the current working directory, and a
					// missing file deactivates the client before any native call.
					if (!System.IO.File.Exists(".\\ES_LOG.DLL"))
					{
						m_isStillActive = false;
						return;
					}

					if (m_clientVersion != "")
					{
						// output version of this client now, when the first log event is entered.
						string entryVersion = "[BEGIN EsLogClientC# " + m_clientName + ", Version " + m_clientVersion + "]";
						EsLogDLL.eslog_logEventV2(m_clientName, entryVersion, ref m_esLogMode);
						if (m_esLogMode != (byte)ES_LOG_MODE.ES_LOG_ENABLED)
						{
							m_isStillActive = false;
							return;
						}
					}
				}

				EsLogDLL.eslog_logEventV2(m_clientName, entry, ref m_esLogMode);
				if (m_esLogMode != (byte)ES_LOG_MODE.ES_LOG_ENABLED)
				{
					m_isStillActive = false;
				}
			}

		}

		public void enterLogEvent(string pcFormat, params object[] args)
		{
			if (m_isStillActive == true)
			{
				// Formatting is skipped once the client is inactive, and a format string with more
				// placeholders than args throws FormatException here.
				enterLogEventString(String.Format(pcFormat, args));
			}
		}

	}
}
