/*
 * Logs a BEGIN line with a function name when built and an END line on Dispose, so a using block
 * brackets that function in the log while the client stays active.
 */
using System;
namespace EsLog
{
	struct FunctionTracer2 : IDisposable
	{
		EsLogClient m_logClient;
		string m_functionName;

		public FunctionTracer2(string functionName, EsLogClient logClient)
		{
			m_logClient = logClient;
			m_functionName = functionName;
			if (m_logClient.isStillActive() == true)
			{
				m_logClient.enterLogEvent("BEGIN {0}",m_functionName);
			}
		}

		public void Dispose()
		{
			if (m_logClient.isStillActive() == true)
			{
				m_logClient.enterLogEvent("END {0}",m_functionName);
			}
		}
	}
}
