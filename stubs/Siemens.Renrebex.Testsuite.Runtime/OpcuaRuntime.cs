// Stand-in for the OPC UA / PLC test runtime: an in-memory session in place of the controller's OPC UA server (no server can be reached here).
using System;
using System.Collections.Generic;
using System.Threading;
using Siemens.Renrebex.Testsuite.Runtime.DataModel;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;

namespace Siemens.Renrebex.Testsuite.Runtime
{
    /// <summary>
    /// One session on an in-memory variable table. Written values are read back with the data type
    /// they were given; the device type and operating state are what the server was given.
    /// </summary>
    public class OpcuaRuntime : IOpcuaRuntime, IDisposable
    {
        private static int s_OpenSessions;

        private readonly Dictionary<string, RuntimeData> m_Variables = new Dictionary<string, RuntimeData>(StringComparer.OrdinalIgnoreCase);
        private bool m_Connected;

        /// <summary>Device type URI the server reports (none unless set).</summary>
        public string DeviceType { get; set; } = string.Empty;

        /// <summary>Operating state value the server reports (0 unless set).</summary>
        public int PlcState { get; set; }

        public void Connect(object scope)
        {
            if (!m_Connected)
            {
                Interlocked.Increment(ref s_OpenSessions);
            }

            m_Connected = true;
        }

        public void Disconnect()
        {
            if (m_Connected)
            {
                Interlocked.Decrement(ref s_OpenSessions);
            }

            m_Connected = false;
        }

        public string GetDeviceType()
        {
            RequireSession();
            return DeviceType;
        }

        public int GetPlcState()
        {
            RequireSession();
            return PlcState;
        }

        public int GetSessionCount()
        {
            RequireSession();
            return s_OpenSessions;
        }

        /// <summary>Declares a variable with its data type and initial value.</summary>
        public void AddVariable(string variableName, object dataType, object value, string typeId = null)
        {
            m_Variables[variableName] = new RuntimeData(value, dataType, typeId);
        }

        public bool WriteData(string variableName, string value)
        {
            RequireSession();
            if (!m_Variables.TryGetValue(variableName ?? string.Empty, out RuntimeData current))
            {
                return false;
            }

            object converted = new Converters.ST_DataValueConverter().GetOpcUaCompatibleValue(value, current.DataType, current.TypeId);
            m_Variables[variableName] = new RuntimeData(converted, current.DataType, current.TypeId);
            return true;
        }

        public RuntimeData ReadData(string variableName)
        {
            RequireSession();
            m_Variables.TryGetValue(variableName ?? string.Empty, out RuntimeData data);
            return data;
        }

        public void Dispose()
        {
            Disconnect();
        }

        private void RequireSession()
        {
            if (!m_Connected)
            {
                throw new SessionException("BadSessionClosed");
            }
        }
    }
}
